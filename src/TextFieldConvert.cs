using UnityEngine;

public class TextFieldConvert : MonoBehaviour {

	public UILabel TextFileCurrent;
	public UILabel TextFiledDisplay;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
            if (TextFileCurrent.text.Length > 0 )
            {
                // Shows the typed value with three zeros appended, so the input is read in
                // thousands.
                TextFiledDisplay.text = TextFileCurrent.text + ".000";
            }
            else
            {
                TextFiledDisplay.text = "";
            } 
    }
}
