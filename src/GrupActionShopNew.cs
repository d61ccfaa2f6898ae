using UnityEngine;

/// <summary>
/// Holds a scroll view reference and a button spacing. It has no behaviour of its own.
/// </summary>
public class GrupActionShopNew : MonoBehaviour {
    public Transform ScrollView;
    float spaceBtn = 98;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
