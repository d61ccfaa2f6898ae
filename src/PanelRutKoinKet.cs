/*
 * Lets the player pick a withdrawal amount from the safebox. The slider maps to an index into
 * lstFixedValue, and the plus and minus buttons step that index. The chosen amount is shown
 * formatted in the TextBlind label. The withdraw button parses that label back into a number and
 * sends it with the secondary password to PutPullKoinSafeBox. The stepping buttons use numValue,
 * rangeUnit and value stored by the last ValueSliderChanged call.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PanelRutKoinKet : MonoBehaviour 
{
	private long mKoinValue;
	public GameObject mGoTextBlind;
	
	private GameObject goPopList;

	private int numValue;
	private int numRange;
	private float rangeUnit;
	private int rangeIndex;
	private float value;
	
	/// <summary>
	/// Default choices until SetSliderFixedValue replaces the list.
	/// </summary>
	private List<long> lstFixedValue = new List<long>(new long[]{1,2,3,4,5});

	// Use this for initialization
	void Start () 
	{
		// Replaces any inspector assignment with the TextBlind child found by path.
		mGoTextBlind = transform.Find("Content/TextBlind").gameObject;
	}

	public void SetSliderFixedValue(List<long> lstFixedValue)
	{
		this.lstFixedValue = lstFixedValue;
		
        UISlider controlSlider = gameObject.transform.Find ("Content/ControlSlider").GetComponent<UISlider>();
		if (controlSlider == null)
			return;
		// Resets the slider to the first amount whenever the choices change.
		controlSlider.value = 0;
	}
	
	public void ValueSliderChanged()
	{
		UISlider controlSlider = gameObject.transform.Find ("Content/ControlSlider").GetComponent<UISlider>();
        if (controlSlider == null)
            return;
		if (lstFixedValue.Count == 0)
			return;

		// Splits the 0..1 slider into count - 1 equal steps, with at least one. With 5 values the
		// step is 0.25, so 0.6 / 0.25 = 2.4 gives index 2. A single value gives step 1, and every
		// position clamps to index 0.
		numValue = lstFixedValue.Count;
		numRange = numValue - 1;
		if (numRange <= 0)
		{
			numRange = 1;
		}
		rangeUnit = 1 / (float)numRange;
		
		value = controlSlider.value;
		rangeIndex = (int)(value / rangeUnit);
		if (rangeIndex > numValue - 1)
		{
			rangeIndex = numValue - 1;
		}
		
		long koin = lstFixedValue[rangeIndex];
		// The ends are pinned explicitly so 0 and 1 always show the first and last amounts.
		if (value == 0)
		{
			koin = lstFixedValue[0];
		}
		else if (value == 1)
		{
			koin = lstFixedValue[lstFixedValue.Count - 1];		
		}
		
		mKoinValue = koin;
		
		if (mGoTextBlind == null)
			return;
		
		UILabel labelKoinValue = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();
		if (labelKoinValue != null)
		{
			labelKoinValue.text = RallatorUtil.FormatCurrency(mKoinValue);
		}
	}
	
	public void ButtonCongClick ()
	{
		UISlider controlSlider = transform.Find ("Content/ControlSlider").GetComponent<UISlider>();

		// increase range index
		rangeIndex += 1;
		if (rangeIndex > numValue - 1)
		{
			rangeIndex = numValue - 1;
		}
		
		// update koin
		long koin = lstFixedValue[rangeIndex];

		// update slider
		controlSlider.value = rangeIndex * rangeUnit;

		// value is the position stored by the last ValueSliderChanged, not the slider position
		// just set above.
		if (value == 0)
		{
			koin = lstFixedValue[0];
		}
		else if (value == 1)
		{
			koin = lstFixedValue[lstFixedValue.Count - 1];		
		}
		
		mKoinValue = koin;
		
		if (mGoTextBlind == null)
			return;
		
		UILabel labelKoinValue = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();
		if (labelKoinValue != null)
		{
			labelKoinValue.text = RallatorUtil.FormatCurrency(mKoinValue);
		}
	}
	
	public void ButtonTruClick ()
	{
		UISlider controlSlider = transform.Find ("Content/ControlSlider").GetComponent<UISlider>();
		
		// At the right end, the index is first reset to the last one so a single press moves
		// exactly one step down.
		if (controlSlider.value == 1)
		{
			rangeIndex = numValue - 1;
		}
	
		// decrease range index
		rangeIndex -= 1;
		if (rangeIndex < 0)
		{
			rangeIndex = 0;
		}
		
		// update koin
		long koin = lstFixedValue[rangeIndex];
		
		// update slider
		controlSlider.value = rangeIndex * rangeUnit;
		
		if (value == 0)
		{
			koin = lstFixedValue[0];
		}
		else if (value == 1)
		{
			koin = lstFixedValue[lstFixedValue.Count - 1];		
		}
		
		mKoinValue = koin;
		
		if (mGoTextBlind == null)
			return;
		
		UILabel labelKoinValue = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();
		if (labelKoinValue != null)
		{
			labelKoinValue.text = RallatorUtil.FormatCurrency(mKoinValue);
		}
	}
	
	public void ButtonCloseClick ()
	{
		GameObject.Destroy(gameObject);
	}

	//----------------------------------------
	// button rut koin click
	//----------------------------------------
	public void ButtonRutKoinClick()
	{
		// get safebox secure tf
		UIInput uiSecurePwd = transform.Find("Content/TextPwd1").GetComponent<UIInput>();
		string securePwd = uiSecurePwd.value.Trim();

		// get koin
		UILabel uiBalance = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();
		// Strips '.' separators from the shown amount before parsing; long.Parse throws
		// FormatException on any other non-digit text, and this happens before the password check.
		string balanceStr = uiBalance.text.Replace(".", string.Empty);
		long koin = long.Parse(balanceStr);

		if (securePwd.Equals(string.Empty))
		{
			ShowToastMessage("Hãy nhập mật khẩu cấp 2");
		}
		else
		{
			// put koin to safebox pool
			RallatorContext.GetInstance().session.PutPullKoinSafeBox(securePwd, koin, 0);

			GameObject.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Shows a toast only when a current scene is set, so the call is skipped rather than failing
	/// when none exists.
	/// </summary>
	private void ShowToastMessage(string msg)
	{
		BaseScene baseScene = RallatorContext.GetInstance().mCurrentScence;
		if (baseScene != null)
		{
			baseScene.ShowToastMessage(msg);
		}
	}
}
