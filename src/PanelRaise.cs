using UnityEngine;

/// <summary>
/// Slider for a poker bet or raise between a minimum and a maximum. The amount is read by the game
/// with GetSliderValue when the player confirms with the action button; closing the panel calls
/// the game back so it can restore its buttons.
/// </summary>
public class PanelRaise : MonoBehaviour {

	public delegate void HidePanelCallBack();

	private HidePanelCallBack mHidePanelCallBack;

	private long mKoinMin = 0;
	private long mKoinMax = 0;
	private long mKoinValue = 0;

	/// <summary>
	/// In the tutorial the amount is preset and the slider does not follow the player.
	/// </summary>
	private bool mOnHelp = false;

	public void SetSliderMinMax(long koinMin, long koinMax, HidePanelCallBack hidePanelCallBack)
	{
		mKoinMin = koinMin;
		mKoinMax = koinMax;
		mHidePanelCallBack = hidePanelCallBack;
		mKoinValue = koinMin;
		UISlider slider = transform.Find("Content/ControlSlider").GetComponent<UISlider>();
		if (slider != null)
		{
			slider.value = 0;
		}
		SetText(RallatorUtil.FormatCurrency(mKoinValue));
	}

	/// <summary>
	/// Called by the slider. Amounts are rounded down to 100 (to 10 under a maximum of 1000) and
	/// kept within the range; the ends give the exact minimum and maximum.
	/// </summary>
	public void ValueChanged()
	{
		if (mOnHelp)
		{
			return;
		}
		UISlider slider = transform.Find("Content/ControlSlider").GetComponent<UISlider>();
		if (slider == null)
		{
			return;
		}
		float v = slider.value;
		long koin = mKoinMin + (long)(v * (mKoinMax - mKoinMin));
		koin = (mKoinMax < 1000) ? koin / 10 * 10 : koin / 100 * 100;
		if (koin < mKoinMin || v == 0)
		{
			koin = mKoinMin;
		}
		if (v == 1)
		{
			koin = mKoinMax;
		}
		mKoinValue = koin;
		SetText(RallatorUtil.FormatCurrency(mKoinValue));
	}

	public long GetSliderValue()
	{
		return mKoinValue;
	}

	public void SetMax()
	{
		mKoinValue = mKoinMax;
		UISlider slider = transform.Find("Content/ControlSlider").GetComponent<UISlider>();
		if (slider != null)
		{
			slider.value = 1;
		}
		SetText(RallatorUtil.FormatCurrency(mKoinValue));
	}

	public void SetText(string text)
	{
		UILabel lbl = transform.Find("Content/LabelKoin").GetComponent<UILabel>();
		if (lbl != null)
		{
			lbl.text = text;
		}
	}

	public void SetOnHelp(bool onHelp)
	{
		mOnHelp = onHelp;
	}

	public void ButtonCloseClick()
	{
		if (mHidePanelCallBack != null)
		{
			mHidePanelCallBack();
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
