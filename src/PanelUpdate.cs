/*
 * Update prompt that shows a message and opens the given URL on accept. Closing the prompt quits
 * the application.
 */
using UnityEngine;

public class PanelUpdate : MonoBehaviour
{
    public UILabel lmessage;

    public string url;
    public bool isForce;
    // Use this for initialization
    void Start()
    {

    }

    public void initData(string message, string url, bool isForce)
    {
        this.url = url;
        this.isForce = isForce;

        lmessage.text = message;
    }

    public void aceptUpdate()
    {
        Application.OpenURL(url);
    }

    public void onClose()
    {
        // Quits the application whatever the value of isForce.
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
