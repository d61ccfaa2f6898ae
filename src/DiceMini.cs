using UnityEngine;

public class DiceMini : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetPosition(Vector2 pos)
    {
        this.transform.localPosition = pos;
    }

    /// <summary>
    /// Loads the face sprite by name, so a TaiXiu/dice_N resource must exist for each value passed.
    /// </summary>
    public void SetDiceValue(int diceValue)
    {
        UI2DSprite sprite2d = this.GetComponent<UI2DSprite>();
        string sName = "TaiXiu/dice_" + diceValue;
        sprite2d.sprite2D = Resources.Load<Sprite>(sName);
    }

}
