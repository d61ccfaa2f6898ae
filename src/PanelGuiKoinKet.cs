using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Safe-box deposit: the slider picks one of the fixed amounts, and the send button puts it into
/// the safe box (type 1; PanelRutKoinKet takes out with type 0).
/// </summary>
public class PanelGuiKoinKet : MonoBehaviour
{
    private List<long> lstFixedValue = new List<long>();
    private long mKoinValue;

    public void SetSliderFixedValue(List<long> lstFixedValue)
    {
        this.lstFixedValue = lstFixedValue;
        transform.Find("Content/ControlSlider").GetComponent<UISlider>().value = 0;
        ValueSliderChanged();
    }

    public void ValueSliderChanged()
    {
        if (lstFixedValue.Count == 0)
            return;
        float value = transform.Find("Content/ControlSlider").GetComponent<UISlider>().value;
        // With ten amounts the slider is cut into nine steps: 0.5 gives index 4.
        int index = Mathf.RoundToInt(value * (lstFixedValue.Count - 1));
        mKoinValue = lstFixedValue[index];
        transform.Find("Content/TextBlind/Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(mKoinValue);
    }

    public void ButtonGuiKoinClick()
    {
        RallatorContext.GetInstance().session.PutPullKoinSafeBox(string.Empty, mKoinValue, 1);
        Destroy(gameObject);
    }

    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }
}
