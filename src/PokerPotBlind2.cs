using UnityEngine;

/// <summary>
/// Plate that names the local player's hand in xì tố.
/// </summary>
public class PokerPotBlind2 : MonoBehaviour {

	public void setString(string text)
	{
		transform.Find("Label").GetComponent<UILabel>().text = text;
	}
}
