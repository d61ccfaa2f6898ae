/*
 * Test component that spawns NGUI popups under the scene's "UI Root": one method shows a toast
 * panel with a fixed message, another a marquee panel with fixed text, each by loading a prefab
 * from Resources, adding it as a child and handing the text to the popup's script. A nested pool
 * subclass supplies fixed layout values and a cell binder for a scroll list.
 */
using UnityEngine;


using rallator.proto;

public class TestScene : MonoBehaviour {

	private TestListPool mPool;
    
    void Start()
    {
        

    }

	public void rotateImage()
	{
		Object mPrefab = Resources.Load ("PanelToast" , typeof(Object));
		GameObject uiRoot = GameObject.Find ("UI Root");
		// Without a UI Root nothing is spawned and the method simply returns.
		if (uiRoot != null) {
			GameObject popup = NGUITools.AddChild (uiRoot, (GameObject)mPrefab);
			
			ToastBoxScript sc = popup.GetComponent<ToastBoxScript> ();
			sc.SetMessage ("There is no Internet connection");
		}

	}



	public void showMarqueeText()
	{
		Object mPrefab = Resources.Load ("PanelMarqueeText" , typeof(Object));
		GameObject uiRoot = GameObject.Find ("UI Root");
		if (uiRoot == null) {
			return;
		}
		GameObject popup = NGUITools.AddChild (uiRoot, (GameObject)mPrefab);
		PanelMarqueeText sc = popup.GetComponent<PanelMarqueeText> ();
		sc.SetText ("hôm nay a em yên ắng quá, nhớ vào dnt 33 cho em nhé hôm nay a em yên ắng quá, nhớ vào dnt 33 cho em nhé");
	}
    // Update is called once per frame
    void Update () {
	
	}
	
	/// <summary>
	/// Layout for the pool: cells 100 units tall, the first at y 79 and all at x 0, each built from
	/// the CellTest prefab and filled through CellTestScript.
	/// </summary>
	private class TestListPool : BaseScrollListPool<TestItem>
	{
		public override float GetItemHeight()
		{
			return 100;
		}
		public override string GetPrefabName()
		{
			return "CellTest";
		}
		public override float GetItemX()
		{
			return 0;
		}
		public override float GetFirstItemY()
		{
			return 79;
		}
		public override void SetItemData(GameObject go,TestItem mItem)
		{
			CellTestScript script = go.GetComponent<CellTestScript>();
			script.ShowData(mItem);
		}
	}
}
