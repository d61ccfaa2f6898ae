/*
 * A dialog for creating a game table, with a player-count popup, a stake slider that steps through
 * a fixed ladder of stake values, and Create and Charge buttons. Start fills the popup according
 * to currentGameCode and looks up the child objects. SetSliderFixedValue finds the largest stake
 * the balance covers, stores it in tienCuocToiDa and places the slider there. The slider callback
 * and the plus and minus buttons move rangeIndex along the ladder. They swap Create for Charge
 * when the chosen stake is above tienCuocToiDa. ButtonCreateClick collects capacity, password,
 * name and the displayed stake and asks the session to create the table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PanelCreateTable : MonoBehaviour {
    public GameObject mGoTextBlind;
    public GameObject mGoTextName;
    public GameObject mGoCreateTable;
    public GameObject mGoCharge;

    public UILabel lblCreateTable;
    public UILabel lblTienCuoc;
    public UILabel lblvaluePlayer;
    /// <summary>
    /// The stake currently selected. It is set by SetSliderFixedValue and by ValueSliderChanged.
    /// </summary>
    private long mKoinValue = 0;
    /// <summary>
    /// Tracks whether the Charge button is showing in place of Create.
    /// </summary>
    private bool haveToBuyKoin = false;
    /// <summary>
    /// While true, the next ValueSliderChanged only moves the slider to rangeIndex instead of
    /// reading a new index from it. SetSliderFixedValue and both step buttons set it, so the change
    /// event raised by their own slider.value assignment is not taken as a drag.
    /// </summary>
    bool isFirstSetup = false;

    GameObject goPopList;

    /// <summary>
    /// numRange is the last ladder index, rangeUnit is the slider fraction per step, rangeIndex
    /// indexes lstFixedValue, and value holds the last raw slider position.
    /// </summary>
    int numRange = 0;
    float rangeUnit = 0;
    int rangeIndex = 0;
    float value = 0;

    /// <summary>
    /// Popup labels. ButtonCreateClick matches the selected text against these lists to work out
    /// capacity, so the text must stay identical in both places.
    /// </summary>
    private static List<string> lstItems = new List<string> { "2 người chơi", "3 người chơi", "4 người chơi" };
    private static List<string> lstItemsForPoker = new List<string> { "5 người chơi", "9 người chơi"  };
    private static List<string> lstItemsForXiTo = new List<string> { "5 người chơi" };
    private static List<string> lstItemsForXocdia = new List<string> { "9 người chơi" };

    /// <summary>
    /// Stake ladders indexed by rangeIndex. Start and SetSliderFixedValue point lstFixedValue at
    /// the xocdia ladder for xocdia, taixiu and baucua, and at the bacay ladder for bacay. Other
    /// games keep the default list.
    /// </summary>
    private List<long> lstXocDiaValue = new List<long>(new long[] { 1, 100000, 200000, 500000, 1000000, 2000000, 3000000, 6000000, 8000000, 10000000, 20000000, 30000000, 40000000, 40000000 });
    private List<long> lstFixedValue = new List<long>(new long[] { 25, 25, 100, 200,500, 1000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000, 2000000, 3000000, 6000000, 8000000, 10000000, 20000000, 30000000, 40000000, 40000000 });
    private List<long> lstBaCayValue = new List<long>(new long[] { 1000, 1000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000, 2000000, 3000000, 6000000, 8000000, 10000000, 20000000, 30000000, 40000000, 40000000 });
    /// <summary>
    /// The largest stake the balance allows, found by SetSliderFixedValue. Stakes above it show
    /// Charge instead of Create.
    /// </summary>
    private long tienCuocToiDa = 25;
    

    void Start()
    {
        goPopList = transform.Find("Content/ControlPopupList").gameObject;
       
        UIPopupList popUpList = goPopList.GetComponent<UIPopupList>();
        if (goPopList != null)
        {
            string currentGame = RallatorContext.GetInstance().currentGameCode;
            // Xocdia and taixiu offer only 9 players, xito only 5, poker 5 or 9, and every other
            // game 2 to 4. The last item is preselected each time.
            if(currentGame.Equals("xocdia")|| currentGame.Equals("taixiu"))
            {
                popUpList.items = lstItemsForXocdia;
                popUpList.value = lstItemsForXocdia[lstItemsForXocdia.Count - 1];
            }
           else if (currentGame.Equals("xito"))
            {
                popUpList.items = lstItemsForXiTo;
                popUpList.value = lstItemsForXiTo[lstItemsForXiTo.Count - 1];
            }else if (currentGame.Equals("poker"))
            {
                popUpList.items = lstItemsForPoker;
                popUpList.value = lstItemsForPoker[lstItemsForPoker.Count - 1];
            }
            else {
                popUpList.items = lstItems;
                popUpList.value = lstItems[lstItems.Count - 1];
            }
            
        }
        mGoCreateTable = transform.Find("Content/ButtonCreate").gameObject;
        lblCreateTable = mGoCreateTable.transform.Find("Label").GetComponent<UILabel>();
        mGoCharge = transform.Find("Content/ButtonCharge").gameObject;
        mGoCharge.SetActive(false);

        mGoTextBlind = transform.Find("Content/TextBlind").gameObject;
        lblTienCuoc = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();

        if (RallatorContext.GetInstance().currentGameCode.Equals("xocdia") || RallatorContext.GetInstance().currentGameCode.Equals("taixiu") || RallatorContext.GetInstance().currentGameCode.Equals("baucua"))
        {
            lstFixedValue = lstXocDiaValue;
        }
        if (RallatorContext.GetInstance().currentGameCode.Equals("bacay"))
        {
            lstFixedValue = lstBaCayValue;
        }
    }

    /// <summary>
    /// Scans the ladder from the top down and keeps the first stake the balance covers times a
    /// multiplier. For stakes of 100000 or more the multiplier is the game's minimum (10 by
    /// default). Below that it is 10, or 20 for xito. For example, with the default ladder and a
    /// balance of 1,500,000, 200000 needs 2,000,000 and fails, while 100000 needs 1,000,000 and
    /// passes. That gives tienCuocToiDa 100000 at rangeIndex 10.
    /// </summary>
    public void SetSliderFixedValue(List<long> listValue)
    {
        if (RallatorContext.GetInstance().currentGameCode.Equals("xocdia") || RallatorContext.GetInstance().currentGameCode.Equals("taixiu") || RallatorContext.GetInstance().currentGameCode.Equals("baucua"))
        {
            lstFixedValue = lstXocDiaValue;
        }
        if (RallatorContext.GetInstance().currentGameCode.Equals("bacay"))
        {
            lstFixedValue = lstBaCayValue;
        }

        isFirstSetup = true;
        int minDep = 10;
        // The loop stops before index 0. If no stake passes, tienCuocToiDa stays at the first
        // entry and rangeIndex keeps whatever value it had before, which is 0 at first.
        tienCuocToiDa = lstFixedValue[0];
        if (RallatorContext.GetInstance().currentGameCode.Equals("xito"))
        {
            minDep = RallatorContext.GetInstance().MIN_GAME_XITO;
        }
        if (RallatorContext.GetInstance().currentGameCode.Equals("tienlenmndc"))
        {
            Debug.Log("game join set vao ddaay tlmndl ");
            minDep = RallatorContext.GetInstance().MIN_GAME_TLDL; ;
        }
        if (RallatorContext.GetInstance().currentGameCode.Equals("bing"))
        {
            minDep = RallatorContext.GetInstance().MIN_GAME_MAUBINH;
        }
        if (RallatorContext.GetInstance().currentGameCode.Equals("sam"))
        {
            minDep = RallatorContext.GetInstance().MIN_GAME_XAM;
        }
        for (int index = lstFixedValue.Count - 1; index > 0; index--)
        {
            Debug.Log("value " + index + " = " + lstFixedValue[index]);
            
            if (lstFixedValue[index] >= 100000) {
                Debug.LogError("vao case 100k : " + lstFixedValue[index]);
                if (RallatorContext.GetInstance().balance >= lstFixedValue[index] * minDep)
                {

                    tienCuocToiDa = lstFixedValue[index];
                    mKoinValue = tienCuocToiDa;
                    rangeIndex = index;
                    break;
                }
            }
            else
            {
                // Once the scan drops below 100000 the game's minimum no longer applies. The
                // multiplier goes back to 10 and stays there for the rest of the scan.
                minDep = 10;
                if (RallatorContext.GetInstance().currentGameCode.Equals("xito"))
                {
                    if (RallatorContext.GetInstance().balance >= lstFixedValue[index] * 20)
                    {

                        tienCuocToiDa = lstFixedValue[index];
                        mKoinValue = tienCuocToiDa;
                        rangeIndex = index;
                        break;
                    }
                }
                else {
                    if (RallatorContext.GetInstance().balance >= lstFixedValue[index] * minDep)
                    {
                        Debug.LogError(lstFixedValue[index]);
                        tienCuocToiDa = lstFixedValue[index];
                        mKoinValue = tienCuocToiDa;
                        rangeIndex = index;
                        break;
                    }
                }
                
            }
            
           

        }
        Debug.LogError("First : mindep = "+minDep+ ", rangeIndex = " + rangeIndex +", tienCuocToiDa: "+tienCuocToiDa + " balance: "+RallatorContext.GetInstance().balance);

        UISlider slider = gameObject.transform.Find("Content/ControlSlider").GetComponent<UISlider>();
        if (slider == null)
        {
            Debug.Log("slider bị null ");
            return;
        }

        numRange = lstFixedValue.Count - 1;

        if (rangeIndex > numRange)
        {
            rangeIndex = numRange - 1;
        }

        // A ladder with a single entry would give numRange 0, so it is forced to 1 to avoid
        // dividing by zero below.
        if (numRange <= 0)
        {
            numRange = 1;
        }

        // The slider spans 0 to 1 in equal steps. The default ladder has 23 entries, giving
        // rangeUnit 1/22, so rangeIndex 10 puts the slider at about 0.4545.
        rangeUnit = (float)1 / numRange;
        slider.value = rangeIndex * rangeUnit;

        if (mGoTextBlind != null)
        {
            UILabel lblText = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();

            if (lblText != null)
            {
                lblText.text = RallatorUtil.FormatCurrency(tienCuocToiDa);
            }
        }
    }

    /// <summary>
    /// Runs on every slider change. In first-setup mode it only snaps the slider back to rangeIndex
    /// and clears the flag. Otherwise it turns the slider position into a ladder index, clamps it,
    /// shows that stake, and chooses between the Create and Charge buttons.
    /// </summary>
    public void ValueSliderChanged()
    {
        Debug.Log("ValueSliderChanged");

        if (isFirstSetup)
        {
            UISlider slider = gameObject.transform.Find("Content/ControlSlider").GetComponent<UISlider>();
            rangeUnit = (float)1 / (lstFixedValue.Count - 1);
            Debug.Log("ValueSliderChanged -> rangeUnit = " + rangeUnit + ", rangeIndex = " + rangeIndex);

            slider.value = rangeIndex * rangeUnit;

            isFirstSetup = false;
        }
        else {

            UISlider slider = gameObject.transform.Find("Content/ControlSlider").GetComponent<UISlider>();

            if (slider == null)
            {
                return;
            }

            if (lstFixedValue.Count == 0)
            {
                return;
            }

            value = slider.value;
            // The index is truncated, not rounded. For example, value 0.5 with rangeUnit 1/22
            // gives 11.
            rangeIndex = (int)(value / rangeUnit);

            // Index 0 can only be chosen in xocdia, taixiu and baucua. Other games are pushed up
            // to index 1 and the slider snaps to match.
            if (rangeIndex < 1)
            {
                if (RallatorContext.GetInstance().currentGameCode.Equals("xocdia") || RallatorContext.GetInstance().currentGameCode.Equals("taixiu") || RallatorContext.GetInstance().currentGameCode.Equals("baucua"))
                {
                    rangeIndex = 0;
                    slider.value = 0;
                }
                else
                {
                    rangeIndex = 1;
                    slider.value = 1 * rangeUnit;
                }
            }
            else if (rangeIndex >= lstFixedValue.Count - 1)
            {
                rangeIndex = lstFixedValue.Count - 1;
                slider.value = rangeIndex * rangeUnit;
            }

            mKoinValue = lstFixedValue[rangeIndex];
            rangeUnit = (float)1 / (lstFixedValue.Count - 1);
            Debug.Log("ValueSliderChanged -> rangeUnit = " + rangeUnit + ", rangeIndex = " + rangeIndex);

            if (mGoTextBlind == null)
            {
                return;
            }

            UILabel lblText = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();

            if (lblText != null)
            {
                lblText.text = RallatorUtil.FormatCurrency(mKoinValue);
            }

            Debug.LogError("tien cuoc toi a " + tienCuocToiDa);
            // The buttons swap in both directions, so dragging back under the affordable stake
            // restores Create.
            if (mKoinValue > tienCuocToiDa)
            {
                lblCreateTable.text = "Mua Koin";
                haveToBuyKoin = true;

                mGoCreateTable.SetActive(false);
                mGoCharge.SetActive(true);
            }
            else {
                lblCreateTable.text = "Tạo bàn";
                haveToBuyKoin = false;

                mGoCreateTable.SetActive(true);
                mGoCharge.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Steps one stake up. It sets isFirstSetup so the change event from the slider assignment only
    /// repositions the slider. It can switch to Charge but never back to Create, since moving up
    /// cannot bring the stake below tienCuocToiDa.
    /// </summary>
    public void ButtonCongClick()
    {
        isFirstSetup = true;
        UISlider slider = gameObject.transform.Find("Content/ControlSlider").GetComponent<UISlider>();
        rangeIndex++;
        rangeUnit = (float)1 / (lstFixedValue.Count - 1);


        // The index is capped at Count - 2. With the default 23-entry ladder that is index 21,
        // which is 40000000.
        if (rangeIndex >= lstFixedValue.Count - 2)
        {
            rangeIndex = lstFixedValue.Count - 2;

            slider.value = (lstFixedValue.Count - 3) * rangeUnit;
        }
        else {

            slider.value = rangeIndex * rangeUnit;
        }


        long newValue = lstFixedValue[rangeIndex];

        Debug.Log("ValueSliderChanged -> rangeUnit = " + rangeUnit + ", rangeIndex = " + rangeIndex);
        newValue = lstFixedValue[rangeIndex];

        if (newValue > tienCuocToiDa)
        {
            lblCreateTable.text = "Mua Koin";
            haveToBuyKoin = true;

            mGoCreateTable.SetActive(false);
            mGoCharge.SetActive(true);
        }

        if (mGoTextBlind == null)
        {
            return;
        }

        UILabel lblText = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();

        if (lblText != null)
        {
            lblText.text = RallatorUtil.FormatCurrency(newValue);
        }

    
    }
    

    /// <summary>
    /// Steps one stake down, with the same lower bound as the slider callback. It can switch back
    /// to Create but never to Charge.
    /// </summary>
    public void ButtonTruClick()
    {
        isFirstSetup = true;
        UISlider slider = gameObject.transform.Find("Content/ControlSlider").GetComponent<UISlider>();

        // When the slider sits at its far right, stepping starts from numRange. numRange is set
        // only by SetSliderFixedValue and is 0 before that.
        if (slider.value == 1)
        {
            rangeIndex = numRange;
        }

        rangeIndex--;

        if (rangeIndex < 1)
        {
            if (RallatorContext.GetInstance().currentGameCode.Equals("xocdia") || RallatorContext.GetInstance().currentGameCode.Equals("taixiu") || RallatorContext.GetInstance().currentGameCode.Equals("baucua"))

            {
                rangeIndex = 0;
                slider.value = lstXocDiaValue[rangeIndex];
            }
            else
            {
                rangeIndex = 1;
                slider.value = 1 * rangeUnit;
            }
        }
        else {
            slider.value = rangeIndex * rangeUnit;
        }


        long newValue = lstFixedValue[rangeIndex];

        if (newValue <= tienCuocToiDa)
        {
            lblCreateTable.text = "Tạo bàn";
            haveToBuyKoin = false;

            mGoCreateTable.SetActive(true);
            mGoCharge.SetActive(false);
        }

        if (mGoTextBlind == null)
        {
            return;
        }

        UILabel lblText = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();

        if (lblText != null)
        {
            lblText.text = RallatorUtil.FormatCurrency(newValue);
        }
    }

    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Asks the session for shop configuration data and closes the dialog.
    /// </summary>
    public void ButtonChargeClick()
    {
        Debug.LogError("Show Shop new ở đây");
        RallatorContext.GetInstance().session.SendToTakeDataConfigShop();
        Destroy(gameObject);
    }

    public void ButtonCreateClick()
    {
        goPopList = transform.Find("Content/ControlPopupList").gameObject;

        UIPopupList popUpList = goPopList.GetComponent<UIPopupList>();
        string valuePlayer = popUpList.value;
        Debug.LogError("valuePlayer"+popUpList.value);
        Debug.LogError("Create Table" + RallatorContext.GetInstance().currentGameCode);
        int capacity = 4;
        // Capacity defaults to 4. Xocdia and taixiu get 9 and xito gets 5. Poker gets 5 for its
        // first item and 9 otherwise. Other games take index + 2 from the lblvaluePlayer text, or 2
        // if that label is unset.
        if (goPopList != null)
        {
            
            if (RallatorContext.GetInstance().currentGameCode.Equals("xocdia") || RallatorContext.GetInstance().currentGameCode.Equals("taixiu"))
            {
                capacity = 9;
            }
           else if (RallatorContext.GetInstance().currentGameCode.Equals("xito"))
            {
                 capacity = 5;
            }
            else if (RallatorContext.GetInstance().currentGameCode.Equals("poker"))
            {
                capacity = 9;
                for (int i =0; i < lstItemsForPoker.Count; i++)
                {
                    if (valuePlayer == lstItemsForPoker[i])
                    {
                        if (i == 0)
                        {
                            capacity = 5;
                        }
                        else {
                            capacity = 9;
                        }
                    }
                }
            }
            else if (lblvaluePlayer != null)
            {
                for (int i = 0; i < lstItems.Count; i++)
                {
                    if (lblvaluePlayer.text == lstItems[i])
                    {
                        capacity = i + 2;
                    }
                }
            }
            else {
                capacity = 2;
            }


        }

        Debug.LogError("------create table ="+ valuePlayer + "-" + capacity +" list"+ lstItems.Count);

        // The password and table name are read from their inputs. The name is trimmed and stays
        // empty when no name input is assigned.
        UILabel lblPwd = transform.Find("Content/TextPassword/Label").GetComponent<UILabel>();
        string pwd = lblPwd.text;
        UILabel lblMinPlay = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();
        string minPlay = lblMinPlay.text;

        // The stake is read back from the displayed label with its dots removed, so it relies on
        // FormatCurrency using dots as separators. For example, "1.000.000" gives 1000000.
        minPlay = minPlay.Replace(".", string.Empty);
        string tableName = string.Empty;
        if (mGoTextName != null)
        {
            UIInput input = mGoTextName.GetComponent<UIInput>();
            tableName = input.value;
            tableName = tableName.Trim();
        }
        try
        {
            // If the label does not parse, the exception is swallowed, no table is requested, and
            // the dialog still closes.
            long minPlayNum = long.Parse(minPlay);
            RallatorContext.GetInstance().session.CreateGambTable(capacity, minPlayNum, RallatorContext.GetInstance().currentGameCode, pwd, tableName);
        } catch(System.Exception)
        {

        }

        Destroy(gameObject);
    }
}
