using UnityEngine;

public class IndicatorDot : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Every dot starts off until SetOn is called.
        SetOff();
    }

    public void SetOn()
    {
        UISprite sprite = this.GetComponent<UISprite>();
        sprite.spriteName = "red_dot";
    }

    public void SetOff()
    {
        UISprite sprite = this.GetComponent<UISprite>();
        sprite.spriteName = "blue_dot";
    }

    // Update is called once per frame
    void Update()
    {

    }
}
