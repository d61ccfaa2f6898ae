/*
 * One tab button in the shop's tab row: it shows a pack tab's name, reports its id to PanelShopNew
 * when pressed, and switches between normal and selected sprites.
 */
using UnityEngine;

public class ButtonShopNew : MonoBehaviour {
    public int id;
    public UISprite SpriteBtn;
    public UISprite SpriteSelect;
    public UILabel BtnName;

    // Use this for initialization
    void Start () {
		
	}

    public void SetUI(PackTabInfo info)
    {
        id = info.id;
        BtnName.text = info.name;
    }

    public void BtnOnCallBack()
    {
        SingletionMonoBehaviour<PanelShopNew>.Instance.CallBack(id);
    }

  /// <summary>
  /// Called with the selected tab id; the button whose id matches shows the selected sprite and
  /// every other one shows the normal sprite.
  /// </summary>
  public  void CallBack(int idpack)
    {
        if(id ==idpack)
        {
            SpriteBtn.enabled = false;
            SpriteSelect.enabled = true;
        }else
        {
            SpriteBtn.enabled = true;
            SpriteSelect.enabled = false;
        }
    }
}
