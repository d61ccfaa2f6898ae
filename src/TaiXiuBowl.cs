/*
 * Shakes a bowl object around a center point using a chain of iTween moves. Shake resets the state
 * and starts the first leg. iTween calls MoveInShakeDone by message when each leg completes. That
 * method either starts the next leg or ends the chain with a final move back to the center that
 * has no callback. Legs alternate between the center minus the current offset and the center plus
 * a freshly drawn offset. After the final leg, Update runs a 0.8 s cool-down and then clears
 * mOnShake.
 */
using UnityEngine;
using System.Collections;

public class TaiXiuBowl : MonoBehaviour {
	
	/// <summary>
	/// Counts moves started since the last Shake, the final return included; MoveInShakeDone
	/// compares it with mNumberShake.
	/// </summary>
	private int mCountShake = 0;
	/// <summary>
	/// Flips on each leg so successive legs land on opposite sides of the center.
	/// </summary>
	private bool mFinish1Shake = false;
	private const float SHAKE_SPEED = 420f;
	
	[HideInInspector]
	public bool mOnShake = false;
	[HideInInspector]
	public Vector2 mPointShake = Vector2.zero;
	/// <summary>
	/// Starts at (1,1), so a first shake's first leg goes to the center minus (1,1).
	/// </summary>
	private Vector2 mRandomOffset = Vector2.one;
	/// <summary>
	/// Zero or negative, like Shake's default of -1, sets no leg limit; then only StopShaking ends
	/// the shake.
	/// </summary>
	private int mNumberShake = 20;
    private bool mMarkNeedStopShaking = false;
    private bool mOnCoolDown = false;
	private float mCountTimeCoolDownToStop = 0f;
    private const float mTimeCoolDownToStop = 0.8f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// ==> Cool down sau khi nha tat ca xi ngau
		if (mOnCoolDown) {
			mCountTimeCoolDownToStop += Time.deltaTime;
			if (mCountTimeCoolDownToStop > mTimeCoolDownToStop)
				{
					mOnCoolDown = false;
                    mCountTimeCoolDownToStop = 0;
                    mOnShake = false;
                }
		}
	}
	
	public void Shake(Vector2 pointShake, int numberShake = -1)
	{
        // Cancels a cool-down left over from an earlier shake, so it cannot clear mOnShake during
        // this one.
        mOnCoolDown = false;
        mCountTimeCoolDownToStop = 0;
        mOnShake = true;
		mCountShake = 0;
		mFinish1Shake = false;
		mNumberShake = numberShake;
        mMarkNeedStopShaking = false;


		mPointShake = pointShake;
		MoveItRandomly();
	}
	
	////------ Generate new random circle
	private void GenRandomOffset()
	{
		// Each new offset comes from two values drawn with bounds -15 and 15.
		float x = RallatorUtil.GenRandomFloat(-15,15);
		float y = RallatorUtil.GenRandomFloat(-15,15);

		mRandomOffset = new Vector2(x,y);
	}
	
	////------ Di chuyen con xi ngau
	private void MoveItRandomly()
	{
		Vector2 destPoint = Vector2.zero;
		// Example with center (0,0) and offset (10,-5): the first leg goes to (-10,5), the next
		// draws a new offset such as (3,7) and goes to (3,7), and the one after goes to (-3,-7).
		if (mFinish1Shake)
		{
			////------ Generate new random circle
			GenRandomOffset();
			mFinish1Shake = false;
			destPoint = mPointShake + mRandomOffset;
		}
		else
		{
			mFinish1Shake = true;
			destPoint = mPointShake + (-1*mRandomOffset);
		}
		MoveInShake(destPoint);
	}
	
    public void StopShaking()
    {
        mMarkNeedStopShaking = true;
    }
	
	private void MoveInShake(Vector2 pointMove, bool stopAfterMove = false)
	{
		float distance = Vector2.Distance(transform.localPosition,pointMove);
		// Fixed speed of 420 units per second; a leg of 84 units takes 0.2 s.
		float time = distance/SHAKE_SPEED;
		Vector3 v = new Vector3(pointMove.x,pointMove.y,0f);

		Hashtable ht = new Hashtable();

		ht.Add("position", v);
		ht.Add("time", time);
		ht.Add("islocal", true);
		ht.Add("ignoretimescale", true);
		// The final return to the center sets stopAfterMove, so no completion message is sent and
		// the chain ends there.
		if (!stopAfterMove)
			ht.Add("oncomplete", "MoveInShakeDone");
		ht.Add("easetype", iTween.EaseType.linear);
	
		mCountShake++;
		
		iTween.MoveTo(gameObject, ht);
	}
	
	void MoveInShakeDone () {
		// With mNumberShake 20, the chain stops when the 20th leg completes. StopShaking only sets
		// a flag, so it takes effect when the current leg finishes.
		if ((mCountShake >= mNumberShake && mNumberShake > 0) || mMarkNeedStopShaking) {
            Debug.Log("------- Shake done");
			mOnCoolDown = true;
			MoveInShake(mPointShake, true);
			return;
		}
		else{
		    MoveItRandomly();			
		}
	}

	public void MoveTo(Vector2 pointMove, float duration, iTween.EaseType easeType)
	{
		Vector3 v = new Vector3(pointMove.x,pointMove.y,0f);
		
		Hashtable ht = new Hashtable();
		
		ht.Add("position", v);
		ht.Add("time", duration);
		ht.Add("islocal", true);
		ht.Add("ignoretimescale", true);
		ht.Add("easetype", easeType);
		
		// This also increments mCountShake, like a shake leg does.
		mCountShake++;
		
		iTween.MoveTo(gameObject, ht);
	}
	
   public void MoveToInitPoint()
	{
	    Debug.Log ("---- move bowl to init point: " + mPointShake);
		// Eases back over one second to the center given to the last Shake.
		MoveTo(mPointShake,1.0f,iTween.EaseType.easeInOutCirc);
	}
	
}
