using UnityEngine;

public class LabelChatHistory : MonoBehaviour
{
    public UILabel Value;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Sets one chat history line; PanelChat creates one per message.
    /// </summary>
    public void SetText(string value)
    {
        Value.text = value;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
