/*
 * A Tai Xiu history panel that slides in and out and is reused rather than destroyed. Start builds
 * the list pool and snaps the panel to the hide point without animation. ShowLog replaces the
 * rows. ShowPanel enables the touch blocker and slides the panel to the origin. HidePanel or the
 * close button disables the blocker and slides the panel back.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelLogTaiXiu : MonoBehaviour {

	public UIScrollView mScrollView;
	private LogTaiXiuListPool mPool;
	public GameObject mGoPointHide;
	public GameObject mGoTouchBlocker;

	void Awake () {
		
	}
	
	void Start () {
		// mPool exists only after Start, so ShowLog must not be called before this component has
		// started.
		mPool = new LogTaiXiuListPool();
		mPool.InitPool(mScrollView);
		HidePanel (false);
	}

	public void ShowLog( List<GameTaiXiu.TaiXiuLog> lstLog){
		mPool.SetListData(lstLog);
	}

	public void ShowPanel(){
		// The blocker is on only while the panel is shown, so touches behind the panel are stopped
		// only then.
		mGoTouchBlocker.SetActive (true);
		iTweenHelper.MoveGameObject (gameObject, new Vector2(0,0), 0.3f, iTween.EaseType.easeOutSine);
	}
	public void HidePanel(bool makeAni = true){
		mGoTouchBlocker.SetActive (false);
		if (makeAni) {
			iTweenHelper.MoveGameObject (gameObject, mGoPointHide.transform.localPosition, 0.3f, iTween.EaseType.easeOutSine);
		} else {
			// Without animation the panel jumps straight to the hide point. Start uses this so the
			// panel is out of view from its first frame.
			gameObject.transform.localPosition = mGoPointHide.transform.localPosition;
		}
	}

	void Update () {
		
	}
	
	public void ButtonCloseClick()
	{
		Debug.Log ("----btn close click");
		HidePanel ();
	}

	#region ListLog
	
	class LogTaiXiuListPool : BaseScrollListPool<GameTaiXiu.TaiXiuLog>
	{
		public override float GetItemHeight(){
			return 50f;
		}
		
		public override string GetPrefabName(){
			return "PrefabsTaiXiu/CellLogTaiXiu";
		}
		
		public override float GetItemX(){
			return 0;
		}

		/// <summary>
		/// Rows are 50 units tall and start at local y 238. The prefab is loaded from the
		/// PrefabsTaiXiu folder.
		/// </summary>
		public override float GetFirstItemY(){
			return 238;
		}
		
		public override void SetItemData(GameObject go, GameTaiXiu.TaiXiuLog mItem){
			CellLogTaiXiu cell = go.GetComponent<CellLogTaiXiu>();
			cell.SetData(mItem);
		}
	}
	#endregion
}
