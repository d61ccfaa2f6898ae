/*
 * Slider picker for a coin amount. SetSliderMinMax maps the slider over a rounded range, and
 * SetSliderFixedValue steps it through a list. ValueChanged turns the slider position into
 * mKoinValue and shows it formatted in LabelKoin. ButtonOkClick parses that label text back,
 * passes the number to koinSelectCallback and destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelBuyIn : MonoBehaviour {
	
	public GameObject TextInput;

	public long koinMin = 1000;
	public long koinMax = 1000000;
	
	public List<long> lstFixedValue;

	private int mMode = 2;
	public long mKoinValue = 0;
	/// <summary>
	/// Holds koinMax - koinMin, set by SetSliderMinMax, so that value 1 maps to koinMax.
	/// </summary>
	private float sliderStep = 1;
	
	private const int MODE_FIXED_VALUE = 1;
	private const int MODE_SLIDER_VALUE = 2;
	
	public KoinSelectDelegate koinSelectCallback = null;

	public void Start(){
		
	}
	
	public void ValueChanged(){
		Debug.Log ("value changed = " + mMode);
		UISlider slider = gameObject.transform.Find("Content/ControlSlider").GetComponent<UISlider>();
		if(slider == null)
			return;
		
		if(mMode == MODE_SLIDER_VALUE){
			float v = slider.value;
			// Linear map: with min 1000 and max 50000, v = 0.337 gives 1000 + 0.337 * 49000 =
			// 17513, which is rounded down to 17500.
			float k = this.koinMin + v * sliderStep;
			float koin = 0;
			// Ranges whose maximum is below 1000 round to tens instead of hundreds.
			if(koinMax < 1000)
				koin = (int)k/10 * 10;
			else
				koin = (int)k/100 * 100;
			
			if(koin < koinMin)
				koin = koinMin;
			
			// The ends are forced exactly, since rounding down could otherwise miss koinMax.
			if(v == 0)
				koin = koinMin;
			else if(v == 1)
				koin = koinMax;
			
			this.mKoinValue = (long)koin;
			
			UILabel lbl = transform.Find ("Content/TextInput/LabelKoin").GetComponent<UILabel>();
			if(lbl != null)
				lbl.text = RallatorUtil.FormatCurrency(mKoinValue);
		}else{
			if(lstFixedValue.Count == 0)
				return;
					
			int n = lstFixedValue.Count;
			int numStep = n - 1;
			if(numStep <= 0)
				numStep = 1;
			
			// With four values the step is 1/3, so v = 0.5 gives index 1 and v = 1 gives index 3.
			float stepSize = (float)(1f/numStep);
			float v = slider.value;
			int mv = (int)(v / stepSize);
			// Guards against float error pushing the index past the last entry.
			if(mv > n-1)
				mv = n-1;
			
			long koin = lstFixedValue[mv];
			if(v == 0)
				koin = lstFixedValue[0];
			else if(v == 1)
				koin = lstFixedValue[lstFixedValue.Count-1];
			
			this.mKoinValue = koin;
			
			UILabel lbl = transform.Find ("Content/TextInput/LabelKoin").GetComponent<UILabel>();
			if(lbl != null)
				lbl.text = RallatorUtil.FormatCurrency(mKoinValue);
		}
	}
	
	public void SetSliderFixedValue(string title, List<long> lstFixedValue, KoinSelectDelegate callback){
		this.lstFixedValue = lstFixedValue;
		
		this.koinSelectCallback = callback;
		
		transform.Find ("Content/LabelTitle").GetComponent<UILabel>().text = title;
		
		this.mMode = MODE_FIXED_VALUE;
		UISlider slider = gameObject.transform.Find("Content/ControlSlider").GetComponent<UISlider>();
		if(slider == null)
			return;
		
		slider.value = 0;
	}
	
	public void SetSliderMinMax(string title, long koinMin, long koinMax, KoinSelectDelegate callback){
		this.koinMin = koinMin;
		this.koinMax = koinMax;
		
		this.koinSelectCallback = callback;
		
		transform.Find ("Content/LabelTitle").GetComponent<UILabel>().text = title;

		transform.Find ("Content/TextInput/LabelMin").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(koinMin);
		
		transform.Find ("Content/TextInput/LabelMax").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(koinMax);
		
		// Set before the slider is reset so the range is in place for later ValueChanged calls.
		sliderStep = koinMax - koinMin;
		
		UISlider slider = gameObject.transform.Find("Content/ControlSlider").GetComponent<UISlider>();
		if(slider == null)
			return;
		
		slider.value = 0;
		
		this.mMode = MODE_SLIDER_VALUE;
	}
	
	public void ButtonOkClick(){
		UILabel lblKoin = transform.Find("Content/TextInput/LabelKoin").GetComponent<UILabel>();
		string txtKoin = lblKoin.text;
		// The dots are removed so dot-grouped text such as "17.500" parses as 17500. A parse
		// failure skips the callback, but the panel is still destroyed.
		txtKoin = txtKoin.Replace(".", string.Empty);
		try{
			long koin = long.Parse(txtKoin);
			if(this.koinSelectCallback != null){
				this.koinSelectCallback(koin);
			}
		}catch(System.Exception){}
		
		Destroy(gameObject);
	}
	
	public void ButtonCloseClick(){
		Destroy(gameObject);
	}

	public delegate void KoinSelectDelegate(long koin);
}
