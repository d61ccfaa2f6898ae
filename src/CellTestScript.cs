using UnityEngine;

public class CellTestScript : MonoBehaviour {

	public UILabel lblTitle;
	public UILabel lblDesc;

	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// item must not be null; its title and description go to the two labels.
	/// </summary>
	public void ShowData(TestItem item){
		lblTitle.text = item.mTitle;
		lblDesc.text = item.mDesc;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
