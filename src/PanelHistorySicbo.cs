using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bầu cua history: the faces of the last rounds, newest first. Each round packs its three faces as
/// decimal digits (352 is 3, 5 and 2).
/// </summary>
public class PanelHistorySicbo : MonoBehaviour {

	public void addPointSicbo(List<long> lstPoint)
	{
		string text = string.Empty;
		for (int i = lstPoint.Count - 1; i >= 0; i--)
		{
			long point = lstPoint[i];
			text += string.Format("{0} - {1} - {2}\n", point / 100, point % 100 / 10, point % 10);
		}
		transform.Find("Content/LabelHistory").GetComponent<UILabel>().text = text;
	}

	public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}
}
