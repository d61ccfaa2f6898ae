/*
 * A bet-amount picker panel that runs in one of two modes. In slider mode, a continuous slider
 * maps onto min + steps × blind. In fixed mode, the slider snaps to entries of a preset list.
 * ChangeBlindFixedValue or SetSliderMinMaxNew must run first, because they choose the mode, the
 * list or range, and the slider's starting position. ValueChanged and the plus/minus handlers then
 * keep mKoinValue, the slider, the amount label and the OK/Charge buttons in step. ButtonOkClick
 * reads the amount back from the label, passes it to the callback and destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PanelKoinSlider: MonoBehaviour
{
	/// <summary>
	/// Values for mMode, which decides which branch every handler takes.
	/// </summary>
	const int MODE_FIXED_VALUE = 1;
	const int MODE_SLIDER_VALUE = 2;
	
	public GameObject TextInput;
	public GameObject mGoSetBlind;
	public GameObject mGoCharge;

	/// <summary>
	/// The amount currently selected; in slider mode it is clamped to koinMin..koinMax by the
	/// plus/minus handlers.
	/// </summary>
	private long mKoinValue;

	[HideInInspector]
	public long koinMin = 1000;
	
	[HideInInspector]
	public long koinMax = 1000000;
	
	public long koinBlind = 1000;

	/// <summary>
	/// Preset ladders: entry 0 repeats entry 1 and the last entry repeats the one before it, and
	/// dragging clamps the index to at least 1, so entry 0 is only used as the starting cap.
	/// </summary>
	private List<long> lstXocDiaValue = new List<long> { 5000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000, 2000000, 3000000, 6000000, 8000000, 10000000, 20000000, 30000000, 40000000, 40000000 };
    private List<long> lstFixedValue = new List<long> { 25, 25, 100, 200, 500, 1000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000, 2000000, 3000000, 6000000, 8000000, 10000000, 20000000, 30000000, 40000000, 40000000 };
    private List<long> lstBaCayValue = new List<long> { 1000, 1000 ,5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000, 2000000, 3000000, 6000000, 8000000, 10000000, 20000000, 30000000, 40000000, 40000000 };

	private bool haveToBuyKoin=false;
	
	/// <summary>
	/// Slider mode is the default until ChangeBlindFixedValue switches to fixed mode.
	/// </summary>
	private int mMode=MODE_SLIDER_VALUE;

	/// <summary>
	/// Number of blind-sized steps between koinMin and koinMax, set by SetSliderMinMaxNew.
	/// </summary>
	private float sliderStep = 1.0f;

	public delegate void KoinSelectDelegate (long koin);

	public KoinSelectDelegate koinSelectCallback = null;
	
	/// <summary>
	/// When true, the next fixed-mode ValueChanged only positions the slider from rangeIndex and
	/// clears the flag instead of reading the slider.
	/// </summary>
	private bool isFirstSetup = false;

	/// <summary>
	/// Highest ladder value the balance can cover; in fixed mode, picking above it shows the Charge
	/// button instead of OK.
	/// </summary>
	private long tienCuocToiDa = 25;
	private int numValue;
	private int numRange;
	private float rangeUnit;
	private int rangeIndex;
	private float value;
	private float roundValue;

	/// <summary>
	/// Looks the buttons up by child path, replacing whatever was assigned in the inspector, and
	/// hides Charge so the panel opens with OK visible.
	/// </summary>
	public void Start ()
	{
		mGoSetBlind = transform.Find ("Content/ButtonOk").gameObject;
        mGoCharge = transform.Find ("Content/ButtonCharge").gameObject;

		mGoCharge.SetActive (false);
	}
	public UILabel mLblTitle;
	public UIPanel mUiPanel;
	public void SetTitle(string title)
	{
		mLblTitle.text = title;
	}
	public void SetDepthPanel(int depth)
	{
		mUiPanel.depth = depth;
	}
	/// <summary>
	/// Reads the slider and turns its 0..1 position into an amount, then updates mKoinValue, the
	/// label and, in fixed mode, which button shows.
	/// </summary>
	public void ValueChanged ()
	{
		if (mMode == MODE_SLIDER_VALUE) {
			UISlider slider = gameObject.transform.Find ("Content/ControlSlider").GetComponent<UISlider> ();
			
			
			if (slider == null)
				return;
			float val = slider.value;
			float temp = 1.0f / sliderStep;
			// Example: min 1000, max 1000000, blind 1000 gives sliderStep 999; a slider value of
			// 0.5 gives 499.5, truncated to 499, so 499 × 1000 + 1000 = 500000.
			long koinValue = (long)(val / temp) * koinBlind + koinMin;

			mKoinValue = koinValue;
			
			setKoinLabel (koinValue);
		} else {
			if (isFirstSetup) {
				UISlider slider = gameObject.transform.Find ("Content/ControlSlider").GetComponent<UISlider> ();
				// Each ladder index owns an equal share of the slider: with 23 entries, rangeUnit
				// is 1/22.
				rangeUnit = 1.0f / (lstFixedValue.Count - 1);
				Debug.Log ("ValueSliderChanged -> rangeUnit = " + rangeUnit + ", rangeIndex = " + rangeIndex);
				slider.value = rangeIndex * rangeUnit;
				isFirstSetup = false;
			} else {
				UISlider slider = gameObject.transform.Find ("Content/ControlSlider").GetComponent<UISlider> ();
				
				
				if (slider == null)
					return;
				
				if(lstFixedValue.Count == 0 )
					return;
				
				value = slider.value;
				// Example: a slider value of 0.5 with rangeUnit 1/22 gives index 11, which is
				// 200000 in the default ladder.
				rangeIndex = (int) (value / rangeUnit);
				
				// Keeps the index within 1..Count-1 and snaps the slider back onto that index, so
				// index 0 can't be reached by dragging.
				if (rangeIndex <= 1) {
					rangeIndex = 1;
					slider.value = 1 * rangeUnit;
				} else if (rangeIndex >= lstFixedValue.Count - 1) {
					
					rangeIndex = lstFixedValue.Count - 1;
					slider.value = rangeIndex * rangeUnit;
				}
				
				mKoinValue = lstFixedValue [rangeIndex];
				
				
				rangeUnit = 1.0f / (lstFixedValue.Count - 1);
				
				Debug.Log ("ValueSliderChanged -> rangeUnit = " + rangeUnit + ", rangeIndex = " + rangeIndex);
				
				setKoinLabel (mKoinValue);

				Debug.Log ("koin : " + mKoinValue + " min koin : " + tienCuocToiDa);

				// Above the affordable cap, the OK button is swapped for the Charge button;
				// otherwise OK is restored.
				if (mKoinValue > tienCuocToiDa) {

					haveToBuyKoin = true;
					mGoSetBlind.SetActive (false);
					mGoCharge.SetActive (true);

				} else {
					haveToBuyKoin = false;
					mGoSetBlind.SetActive (true);
					mGoCharge.SetActive (false);
				} 
			}
			
		}
	}
	
	/// <summary>
	/// Plus button: in slider mode it adds one blind, capped at koinMax. In fixed mode it moves one
	/// ladder step up, capped at Count-2.
	/// </summary>
	public void setCongClick ()
	{
		if (mMode == MODE_SLIDER_VALUE) {
			mKoinValue += koinBlind;
			
			if (mKoinValue > koinMax)
				mKoinValue = koinMax;
			
			if (TextInput != null) {
				
				UILabel text = TextInput.transform.Find ("Label").GetComponent<UILabel> ();
				
				if (text != null) {
					text.text = RallatorUtil.FormatCurrency (mKoinValue);
				}
			}
			
			
			UISlider slider = gameObject.transform.Find ("Content/ControlSlider").GetComponent<UISlider> ();
			
			// Example: 501000 between 1000 and 1000000 maps to about 0.5005; the cast to float
			// avoids integer division.
			float value = (mKoinValue - koinMin) / (float)(koinMax - koinMin);
			
			if (mKoinValue == koinMax)
				value = 1;
			
			slider.value = value;
		} else {
			
			Debug.Log ("setCongClick -> Đây là fixed value thay đổi mức cược" );
			
			// Marks the slider position as set by code, so the following ValueChanged re-snaps to
			// rangeIndex rather than recomputing it.
			isFirstSetup = true;
			
			UISlider slider = gameObject.transform.Find ("Content/ControlSlider").GetComponent<UISlider> ();
			rangeIndex++;
			

			rangeUnit = 1.0f / (lstFixedValue.Count - 1);
			if (rangeIndex >= lstFixedValue.Count - 2) {
				rangeIndex = lstFixedValue.Count - 2;
				slider.value = (lstFixedValue.Count - 3) * rangeUnit;
			} else {
				slider.value = rangeIndex * rangeUnit;
			}
			
			
			long newKoin = lstFixedValue [rangeIndex];
			
			setKoinLabel (newKoin);
			
			// Only turns the Charge button on; turning it back off is left to the minus button or
			// ValueChanged.
			if (newKoin > tienCuocToiDa) {
				haveToBuyKoin = true;
                mGoSetBlind.SetActive (false);
				mGoCharge.SetActive (true);
				
			}
			
			
		}
	}
	
	/// <summary>
	/// Minus button: in slider mode it subtracts one blind, floored at koinMin. In fixed mode it
	/// moves one ladder step down, floored at index 1.
	/// </summary>
	public void setTruClick ()
	{
		if (mMode == MODE_SLIDER_VALUE) {
			mKoinValue -= koinBlind;
			
			if (mKoinValue <= koinMin)
				mKoinValue = koinMin;
			
			UISlider slider = gameObject.transform.Find ("Content/ControlSlider").GetComponent<UISlider> ();
			float value = (mKoinValue - koinMin) / (float)(koinMax - koinMin);
			
			if (mKoinValue <= koinMin)
				value = 0;
			
			slider.value = value;
			
			if (TextInput != null) {
				
				UILabel text = TextInput.transform.Find ("Label").GetComponent<UILabel> ();
				
				if (text != null) {
					text.text = RallatorUtil.FormatCurrency (mKoinValue);
				}
			}
			Debug.Log ("----- Slider value: " + value);
			Debug.Log ("----- Koin value: " + mKoinValue);
		} else {
			
			Debug.Log ("setTruClick -> Đây là fixed value thay đổi mức cược" );
			
			isFirstSetup = true;
			
			UISlider slider = gameObject.transform.Find ("Content/ControlSlider").GetComponent<UISlider> ();

            // A slider at its far end is treated as being at numRange, so stepping down starts
            // from the top entry.
            if (slider.value == 1)
            {
                rangeIndex = numRange;
            }

            rangeIndex --;
			if (rangeIndex < 1) {
				rangeIndex = 1;
				slider.value = 1 * rangeUnit;
			} else {
				slider.value = rangeIndex * rangeUnit;
			}
			
			
			long newKoin = lstFixedValue [rangeIndex];
			
			setKoinLabel (newKoin);
			
			
			// Only restores the OK button; hiding it again is left to the plus button or
			// ValueChanged.
			if (newKoin <= tienCuocToiDa) {
				haveToBuyKoin = false;
                mGoSetBlind.SetActive (true);
                mGoCharge.SetActive (false);
				
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Puts the panel into fixed mode and picks the ladder for the current game. It then starts the
	/// slider at the highest entry the balance can cover.
	/// </summary>
	public void ChangeBlindFixedValue (string title,  KoinSelectDelegate callback)
	{
		Debug.Log ("game join");
		mMode = MODE_FIXED_VALUE; 
		
		koinSelectCallback = callback;
		
		transform.Find ("Content/LabelTitle").GetComponent<UILabel> ().text = title;
		
		// These games use a ladder starting at 5000 and bacay uses one starting at 1000; the other
		// games keep the default ladder.
		if (RallatorContext.GetInstance ().currentGameCode.Equals ("xocdia") || RallatorContext.GetInstance ().currentGameCode.Equals ("baucua") || RallatorContext.GetInstance ().currentGameCode.Equals ("taixiu")) {
            lstFixedValue = lstXocDiaValue;
        }
		
		if (RallatorContext.GetInstance ().currentGameCode.Equals ("bacay")) {
            lstFixedValue = lstBaCayValue;
		}
		
		
		isFirstSetup = true;

		// Balance multiple needed per bet, taken per game from the context for entries of 100000
		// and above.
		int mindep = 10;

		// Fallback when no entry from index 1 up is affordable; in that case rangeIndex keeps its
		// previous value.
		tienCuocToiDa = lstFixedValue [0];
		
		if (RallatorContext.GetInstance ().currentGameCode.Equals ("xito")) {
			mindep = RallatorContext.GetInstance ().MIN_GAME_XITO;
		} else if (RallatorContext.GetInstance ().currentGameCode.Equals ("tienlenmndc")) {
			mindep = RallatorContext.GetInstance ().MIN_GAME_TLDL;
		} else if (RallatorContext.GetInstance ().currentGameCode.Equals ("bing")) {
			mindep = RallatorContext.GetInstance ().MIN_GAME_MAUBINH;
		} else if (RallatorContext.GetInstance ().currentGameCode.Equals ("sam")) {
			mindep = RallatorContext.GetInstance ().MIN_GAME_XAM;
		}





		// Scans from the top down and stops at the first affordable entry. Example: balance
		// 1000000 with multiple 10 rejects 200000 (needs 2000000) and picks 100000 at index 10.
		for (int i=lstFixedValue.Count-1; i>0; i--) {
			Debug.Log("value " + i + " = " + lstFixedValue[i]);
			if (lstFixedValue [i] >= 100000) {
                Debug.LogError("vao case 100k : " + lstFixedValue [i]);
				if (RallatorContext.GetInstance().balance >= lstFixedValue [i] * mindep) {

					tienCuocToiDa = lstFixedValue [i];
					mKoinValue = tienCuocToiDa;
					rangeIndex = i;
					break;
				}
			} else { 
				// Below 100000 the multiple becomes 10 for the rest of the scan, and xito instead
				// needs 20 times the bet.
				mindep = 10;
				if (RallatorContext.GetInstance ().currentGameCode.Equals ("xito")) { 
                    if (RallatorContext.GetInstance ().balance >= lstFixedValue [i] * 20) {

                        tienCuocToiDa = lstFixedValue [i];
                        mKoinValue = tienCuocToiDa;
                        rangeIndex = i;
                        break;
                    }
                } else if (RallatorContext.GetInstance().balance >= lstFixedValue[i] * mindep) {
					Debug.LogError(lstFixedValue [i]);
					tienCuocToiDa = lstFixedValue [i];
					mKoinValue = tienCuocToiDa;
					rangeIndex = i;
					break;
				}
			}
		}

		Debug.LogError("First : mindep = " + mindep + ", rangeIndex = " + rangeIndex + ", tienCuocToiDa: " + tienCuocToiDa + " balance: " + RallatorContext.GetInstance ().balance);
	

	

		UISlider slider = gameObject.transform.Find ("Content/ControlSlider").GetComponent<UISlider> ();

		if (slider == null) {
			Debug.Log ("slider bị null ");
			return;
		}

		// numRange is the number of slider intervals; it is forced to at least 1 so the division
		// below stays finite.
		numRange = lstFixedValue.Count - 1;
		if (rangeIndex > numRange) {
			rangeIndex = numRange - 1;
		}
		if (numRange <= 0) {
			numRange = 1;
		}


		rangeUnit = 1.0f / numRange;
		slider.value = rangeIndex * rangeUnit;
		setKoinLabel (tienCuocToiDa);
		
	}
	
	/// <summary>
	/// Puts the panel into slider mode over koinMin..koinMax in koinBlind steps. It starts at the
	/// larger of min and blind, with the slider at 0.
	/// </summary>
	public void SetSliderMinMaxNew (string title, long koinMin, long koinMax, long koinBlind,  KoinSelectDelegate callback)
	{
		mMode = MODE_SLIDER_VALUE;
		
		this.koinMin = koinMin;
		this.koinMax = koinMax;
		this.koinBlind = koinBlind;
		
		if (koinMin > koinBlind) {
			mKoinValue = koinMin;
		} else {	
			mKoinValue = koinBlind;
		}
		
		
		koinSelectCallback = callback;
		
		transform.Find ("Content/LabelTitle").GetComponent<UILabel> ().text = title;
		
		if (TextInput != null) {
			
			UILabel text = TextInput.transform.Find ("Label").GetComponent<UILabel> ();
			
			if (text != null) {
				text.text = RallatorUtil.FormatCurrency (mKoinValue);
			}
		}
		
		// Integer division, so a partial last step is dropped: min 1000, max 10500, blind 1000
		// gives 9.
		sliderStep = (koinMax - koinMin) / koinBlind;

		UISlider slider = gameObject.transform.Find ("Content/ControlSlider").GetComponent<UISlider> ();

		if (slider == null)
			return;
		
		slider.value = 0;
		
	}
	
	/// <summary>
	/// Takes the amount from the visible label rather than from mKoinValue, hands it to the
	/// callback, and destroys the panel whether or not parsing worked.
	/// </summary>
	public void ButtonOkClick ()
	{
		UILabel uILabel = TextInput.transform.Find ("Label").GetComponent<UILabel> ();
		
		
		
		
		String strKoin = uILabel.text;
		
		// Removes the '.' characters that FormatCurrency output contains, so long.Parse sees plain
		// digits.
		strKoin = strKoin.Replace (".", string.Empty);
		
		// A label that doesn't parse skips the callback silently.
		try{
			long koin = long.Parse (strKoin);
			if (koinSelectCallback != null) {
				koinSelectCallback (koin);
			}
		}catch (Exception){
			
		}
		
		ActionButtonGroup actionButtonGroup = GameObject.FindObjectOfType<ActionButtonGroup>();

		Debug.Log ("refresh");
		
		Destroy (gameObject);
	}



    /// <summary>
    /// Sends the shop-config request through the session and closes this panel.
    /// </summary>
    public void ButtonChargeClick()
    {
        Debug.LogError("Show Shop new ở đây");
        RallatorContext.GetInstance().session.SendToTakeDataConfigShop();
        Destroy(gameObject);
    }
	public void ButtonCloseClick ()
	{
		Destroy (gameObject);
	}
	
	/// <summary>
	/// Writes a formatted amount to the label; does nothing when TextInput or its Label child is
	/// missing.
	/// </summary>
	void setKoinLabel (long koin)
	{
		if (TextInput != null) {
			
			UILabel text = TextInput.transform.Find ("Label").GetComponent<UILabel> ();
			
			if (text != null) {
				text.text = RallatorUtil.FormatCurrency (koin);
			}
		}
	}
}
