/*
 * Keeps a draggable floating icon for the mini tài xỉu game on screen and shows the game state on
 * a label. Start restores the icon's saved position, wires NGUI click, drag and press handlers,
 * and snaps the icon to the left edge. Releasing a drag snaps it to the nearest edge and saves
 * that target to StaticData. ShowGameState stores the state and its time left in StaticData;
 * FixedUpdate counts that time down and prints it during betting. Clicking the icon opens the
 * PanelTaiXiuMini prefab under "UI Root".
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelIconTaiXiuMini : MonoBehaviour
{
    float SCREEN_WIDTH;
    float SCREEN_HEIGHT;
    float SCREEN_WIDTH_2;
    float SCREEN_HEIGHT_2;

    public GameObject mGoIcon;
    public UILabel mLblTime;
    public int currentRound;
    public const int TAIXIU_SHAKING = 249;
    public const int TAIXIU_RESULT = 247;
    public const int TAIXIU_DAT_CUA = 320;
    private Vector2 mSizeIcon;

    // Use this for initialization
    void Start()
    {
        // The label is found by name in the scene. The last shaking or result text is restored
        // from StaticData, so a new icon shows what ShowGameState last set.
        mLblTime = GameObject.Find("LblTime").GetComponent<UILabel>();

        if (StaticData.currentTxRound == TAIXIU_SHAKING || StaticData.currentTxRound == TAIXIU_RESULT)
        {
            mLblTime.text = StaticData.txLastString;
        }
        // The half sizes bound a centred coordinate space. For example, an aspect of 1.775 gives a
        // width of 1136, with x running from -568 to 568.
        SCREEN_HEIGHT = 640f;
        SCREEN_WIDTH = 640f * UICamera.mainCamera.aspect;
        SCREEN_WIDTH_2 = SCREEN_WIDTH / 2;
        SCREEN_HEIGHT_2 = SCREEN_HEIGHT / 2;

       


        if (mGoIcon != null)
        {
            UIEventListener.Get(mGoIcon).onClick = OnClickIcon;
            UIEventListener.Get(mGoIcon).onDrag = OnDragIcon;
            UIEventListener.Get(mGoIcon).onPress = OnPressIcon;
            mSizeIcon = mGoIcon.GetComponent<UI2DSprite>().localSize;
        }
        mGoIcon.transform.localPosition = StaticData.mPosIconTxMini;

        MoveIconToTheEdge(true);
    }
    /// <summary>
    /// Converts screen pixels to 640-unit-tall UI units. For example, with Screen.height at 1080, a
    /// 100-pixel drag becomes about 59.3 units.
    /// </summary>
    public float AdjustScreenTouchValue(float input)
    {
        return input * (640f / Screen.height * 1f);
    }


    public void OnDragIcon(GameObject go, Vector2 delta)
    {
        Vector3 positionLocal = go.transform.localPosition;
        go.transform.localPosition = new Vector2(positionLocal.x + AdjustScreenTouchValue(delta.x), positionLocal.y + AdjustScreenTouchValue(delta.y));
    }

    public void OnPressIcon(GameObject go, bool state)
    {
        if (!state)
        {
            MoveIconToTheEdge();
        }
    }

    public void OnClickIcon(GameObject go)
    {
        GameObject root = GameObject.Find("UI Root");
        if (root == null)
            return; 
        Object pf = Resources.Load("PanelTaiXiuMini", typeof(Object));
        GameObject popupGO = NGUITools.AddChild(root, pf as GameObject);
        popupGO.name = "PanelTaiXiuMini";
    }

    void MoveIconToTheEdge(bool start = false)//if chua keo vao diem dau tien => go vao canh man hinh
    {
        Vector2 movePosition = mGoIcon.transform.localPosition;
        // Clamps the position so the whole icon stays on screen. With a half width of 568 and a
        // 100×100 icon, x is kept in -518..518 and y in -270..270.
        if (movePosition.x < -SCREEN_WIDTH_2 + mSizeIcon.x / 2)
        {
            movePosition.x = -SCREEN_WIDTH_2 + mSizeIcon.x / 2;
        }
        if (movePosition.x > SCREEN_WIDTH_2 - mSizeIcon.x / 2)
        {
            movePosition.x = SCREEN_WIDTH_2 - mSizeIcon.x / 2;
        }
        if (movePosition.y < -SCREEN_HEIGHT_2 + mSizeIcon.y / 2)
        {
            movePosition.y = -SCREEN_HEIGHT_2 + mSizeIcon.y / 2;
        }
        if (movePosition.y > SCREEN_HEIGHT_2 - mSizeIcon.y / 2)
        {
            movePosition.y = SCREEN_HEIGHT_2 - mSizeIcon.y / 2;
        }
        float topDistance = Mathf.Abs(SCREEN_HEIGHT_2 - movePosition.y);
        float bottomDistance = Mathf.Abs(-SCREEN_HEIGHT_2 - movePosition.y);
        float rightDistance = Mathf.Abs(SCREEN_WIDTH_2 - movePosition.x);
        float leftDistance = Mathf.Abs(-SCREEN_WIDTH_2 - movePosition.x);

        // The smallest distance picks the edge. The checks below are not exclusive, so on a tie
        // the later check wins. For example, (400, 100) gives top 220, bottom 420, right 168 and
        // left 968, so the target is (518, 100).
        List<float> tempList = new List<float> { topDistance, bottomDistance, rightDistance, leftDistance };
        tempList.Sort();
        Vector2 goToEdge = Vector2.zero;
        float theClosestDistanceOfAar = tempList[0];
        if (theClosestDistanceOfAar == topDistance)
        {
            goToEdge = new Vector2(movePosition.x, SCREEN_HEIGHT_2 - mSizeIcon.y / 2);
        }
        if (theClosestDistanceOfAar == bottomDistance)
        {
            goToEdge = new Vector2(movePosition.x, -SCREEN_HEIGHT_2 + mSizeIcon.y / 2);
        }
        if (theClosestDistanceOfAar == rightDistance)
        {
            goToEdge = new Vector2(SCREEN_WIDTH_2 - mSizeIcon.x / 2, movePosition.y);
        }
        if (theClosestDistanceOfAar == leftDistance)
        {
            goToEdge = new Vector2(-SCREEN_WIDTH_2 + mSizeIcon.x / 2, movePosition.y);
        }
        // On start the icon always goes to the left edge and keeps its height.
        if (start)
        {
            goToEdge = new Vector2(-SCREEN_WIDTH_2 + mSizeIcon.x / 2, movePosition.y);
        }


        float timeToMoveToEdge = 0.8f;
        float distanceToEdge = Vector2.Distance(movePosition, goToEdge);
        // The duration scales with distance at 0.8 s per 640 units. The 118-unit move above takes
        // about 0.15 s.
        float time = distanceToEdge / SCREEN_HEIGHT * timeToMoveToEdge;// 0_o nguyen lý vi phan tich phan

        iTweenHelper.MoveGameObject(mGoIcon, goToEdge, time, iTween.EaseType.easeOutSine);
        // Stores the target rather than the current position, so the next Start places the icon
        // where this tween ends.
        StaticData.mPosIconTxMini = goToEdge;
    }


    void FixedUpdate()
    {
        // In FixedUpdate, Time.deltaTime is the fixed step. The countdown stops once it reaches
        // zero.
        if (StaticData.currentTxTimeLeft > 0)
        {
            StaticData.currentTxTimeLeft -= Time.deltaTime;

            if (StaticData.currentTxTimeLeft < 0)
            {
                StaticData.currentTxTimeLeft = 0;
            }

            if (mLblTime != null && StaticData.currentTxRound == TAIXIU_DAT_CUA)
            {
                // Shows whole seconds, so 12.7 is displayed as "12".
                mLblTime.text = Mathf.Floor(StaticData.currentTxTimeLeft) + "";
            }

            if (StaticData.currentTxTimeLeft > 2f)
            {
                StaticData.hasGetState = false;
            }

        }
    }

    public void ShowGameState(int state, float countCurrentStateTime, int resultLastRound = -1)
    {
        // A repeated state is ignored, except for betting. Repeated betting calls can therefore
        // reset the time left.
        if (StaticData.currentTxRound == state && state != TAIXIU_DAT_CUA)
        {
            return;
        }
        else 
        {
            StaticData.currentTxRound = state;
            switch (state)
            {
                case TAIXIU_RESULT:
                    Debug.Log("Kết quả ván cuối cùng là : " + resultLastRound);
                    StaticData.currentTxTimeLeft = countCurrentStateTime;
                    int[] result = BemUtil.GetDiceValueFromInt(resultLastRound);
                    // Sums the three dice values. A total of 11 or more shows "Tài", anything
                    // lower shows "Xỉu"; for example, 4+5+2 = 11 gives "Tài".
                    int total = result[0] + result[1] + result[2];
                    mLblTime.text = total >= 11 ? "Tài" : "Xỉu";
                    StaticData.txLastString = mLblTime.text;
                    break;
                case TAIXIU_SHAKING:
                    StaticData.currentTxTimeLeft = countCurrentStateTime;
                    StaticData.txLastString = "Lắc";
                    mLblTime.text = "Lắc";
                    break;
                // Betting only sets the time, and FixedUpdate writes the label. Any other state
                // value is stored as currentTxRound and nothing else changes.
                case TAIXIU_DAT_CUA:
                    StaticData.currentTxTimeLeft = countCurrentStateTime;
                    break;
            }
        }
    }
}
