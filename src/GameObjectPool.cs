using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses objects made from one prefab. An item that finished goes inactive through
/// ReturnGameObject and is handed out again by the next GetGameObject.
/// </summary>
[System.Serializable]
public class GameObjectPool
{
	private string mPrefabPath;

	private List<GameObject> mLstGameObject = new List<GameObject>();

	public void SetPrefabPath(string prefabPath)
	{
		mPrefabPath = prefabPath;
	}

	public GameObject GetGameObject(GameObject parent)
	{
		foreach (GameObject go in mLstGameObject)
		{
			if (go != null && !go.activeSelf)
			{
				return go;
			}
		}
		Object prefab = Resources.Load(mPrefabPath, typeof(Object));
		GameObject newGo = NGUITools.AddChild(parent, (GameObject)prefab);
		mLstGameObject.Add(newGo);
		return newGo;
	}

	public void ReturnGameObject(GameObject go)
	{
		go.SetActive(false);
	}
}
