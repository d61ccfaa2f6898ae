/*
 * A single marquee banner. Banners are shown one at a time in the order they were created. SetText
 * gives each banner a turn number from a static counter, parks it inactive and polls every 0.5 s
 * until the shared turn reaches that number. Destroying any banner advances the turn. Text wider
 * than the clip panel waits, scrolls left and waits again before being destroyed. Text that fits
 * stays for TIME_LIVE seconds.
 */
using UnityEngine;

public class PanelMarqueeText : MonoBehaviour {

	//define time scroll
	private float mWidthScroll;
	private bool mNeedScroll = false;
	private const float TIME_DELAY_START = 1.5f;
	private const float TIME_DELAY_END = 5f;
	private const int STATE_DELAY_START = 1;
	private const int STATE_SCROLL = 2;
	private const int STATE_DELAY_END = 3;
	//time scroll once begin = STATE_DELAY_START, end = STATE_DELAY_END
	//time scroll loop = STATE_SCROLL
	private int mState = -1;
	private float mTmpTime ;
	private float scrollSpeed = 60f; // pixel/second

	//define time live khong scroll
	private const float TIME_LIVE = 12f;
	private float mLiveTime = 0;


	private GameObject goText;

	[SerializeField]
	private TransformScript ts;
	public void SetText(string text){
		// The order is taken from a static counter shared by every banner and never reset, so it
		// grows across the whole session.
		myOrder = countMarqueeBox++;
		UILabel lblMarqueeText = transform.Find("PanelClip/LabelText").GetComponent<UILabel>();
		lblMarqueeText.text = text;

		UIPanel panelClip = transform.Find ("PanelClip").GetComponent<UIPanel> ();
		float wPanelClip = panelClip.width;
		float wTextLabel = lblMarqueeText.width;
		if (wPanelClip >= wTextLabel){
			mNeedScroll = false;
		}
		else{
			mNeedScroll = true;
			// For example, a clip 600 wide and a label 900 wide give an overflow of 300. The text
			// starts at x 150 and scrolls until x is below -160, a 310-unit trip of about 5.2 s at
			// 60 per second.
			mWidthScroll = wTextLabel - wPanelClip;
			goText = transform.Find ("PanelClip/LabelText").gameObject;
			goText.transform.localPosition = new Vector2(mWidthScroll/2, goText.transform.localPosition.y);
			mState = STATE_DELAY_START;
			mTmpTime = 0;
		}
		transform.localPosition = new Vector2(0, 292);
		// Inactive objects get no Update, so the scroll and life timers start only once
		// showMarquee activates this banner.
		gameObject.SetActive(false);
		InvokeRepeating ("showMarquee",0.1f,0.5f);
	}
	private static int countMarqueeBox = 0;
	private int myOrder;
	private bool isShowMarquee = false;
	private static int runMarqueeBox = 0;
	public void showMarquee(){
		// Only the banner whose order matches the shared turn activates. CancelInvoke then stops
		// its polling.
		if(runMarqueeBox == myOrder){
			gameObject.SetActive(true);
      ts.Move(transform.localPosition + new Vector3(0, 200), transform.localPosition);
			CancelInvoke();
		}
	}
	public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}

	// Use this for initialization
	public void Start () {

	}

	// Update is called once per frame
	public void Update () {
		if (mNeedScroll) {
			switch (mState) {
			case STATE_DELAY_START:
				mTmpTime += Time.deltaTime;
				if (mTmpTime > TIME_DELAY_START) {
					mState = STATE_SCROLL;
					mTmpTime = 0;
				}
				break;
			case STATE_SCROLL:
				Vector3 posText = goText.transform.localPosition;
				float newPosX = posText.x - Time.deltaTime * scrollSpeed;
				Vector3 newPost = new Vector3(newPosX, posText.y, posText.z);
				goText.transform.localPosition = newPost;

				// The extra 10 units let the end of the text move fully past the clip edge before
				// the end delay starts.
				if (newPosX < -(mWidthScroll/2 + 10)) {
					mState = STATE_DELAY_END;
					mTmpTime = 0;
				}
				break;
			case STATE_DELAY_END:
				mTmpTime += Time.deltaTime;
				if (mTmpTime > TIME_DELAY_END) {
					mState = -1;
					Destroy(gameObject);
				}
				break;
			}
		} else {
			mLiveTime += Time.deltaTime;
			if (mLiveTime > TIME_LIVE) {
				Destroy (gameObject);
			}
		}
	}

  public void OnDestroy() {
    // Every destroyed banner, shown or not, moves the turn on by one, and that lets the next
    // banner show.
    runMarqueeBox++;
  }
}
