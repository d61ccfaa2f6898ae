/*
 * Extends the Tien len table for Sam. It adds a two-button group for declaring or declining sam:
 * declaring asks for confirmation first, while declining is sent at once. Server event 263 reports
 * whose sam status changed and who is on turn. TweekStartGameForSam shows that group and starts
 * each player's avatar timer.
 */
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

public class GameSam : GameTienlen
{
    #region Val

    /// <summary>
    /// Group id and button id share the value 1000, but they live in separate id spaces.
    /// </summary>
    private const int GROUP_SAM = 1000;
    private const int ACTION_BAO_SAM = 1000;
    private const int ACTION_BO_SAM = 1001;
    private bool isSendEventAnalytic;

    #endregion

    public GameSam()
    {
    }
    public override void CreateActionGroup()
    {
        base.CreateActionGroup();

        // ------- create action group for sam
        ButtonBaseCallback callback = new ButtonBaseCallback(ButtonActionClick);
        List<ActionItem> actionGroup = new List<ActionItem> { };
        actionGroup.Add(new ActionItem(ACTION_BAO_SAM, "Báo sâm"));
        actionGroup.Add(new ActionItem(ACTION_BO_SAM, "Bỏ sâm"));
        mActionBtnGroup.AddActionGroup(GROUP_SAM, actionGroup, callback, false);
    }

    #region Sam special events
    private void LateUpdate()
    {
        // The flag makes the screen log fire once per instance, on the first LateUpdate.
        if (!isSendEventAnalytic)
        {
            isSendEventAnalytic = true;
            RemoteConfigDataFake.Instance.LogScreen("Screen_play_SÂM");
        }
    }
    protected override void ButtonActionClick(GameObject goBtn)
    {
        // The base handler runs first, so these ids also pass through the base switch.
        base.ButtonActionClick(goBtn);
        ButtonBaseScript actionBtn = goBtn.GetComponent<ButtonBaseScript>();
        switch (actionBtn.buttonId)
        {
            case ACTION_BAO_SAM:

                // Declaring is only sent from ConfirmBoxResult, after the user confirms.
                ShowConfirmBox(-1, new ConfirmBoxCallback(ConfirmBoxResult), "Bạn có chắc chắn muốn báo sâm?");
                break;
            case ACTION_BO_SAM:
                // Declining skips confirmation and shows a one-second loading box while the
                // request goes out.
                ShowDelayLoadingBox(1f);
                RallatorContext.GetInstance().session.SamBoSam();

                break;

        }
    }

    public void ConfirmBoxResult(int boxId, bool yesClick)
    {
        if (yesClick)
        {
            ShowDelayLoadingBox(1f);
            RallatorContext.GetInstance().session.SamBaoSam();
        }
    }

    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        int eventId = kEvent.eventId;
        switch (eventId)
        {
            // sam action signal
            case 263:

                // Payload layout: strings[0] is the user whose status changed, strings[1] the user
                // now on turn, and ints[0] the status, where 1 shows the decline label and any
                // other value the declare label.
                rallator.proto.CommonVectorValue cvv = (rallator.proto.CommonVectorValue)kEvent.dataObject;
                List<long> lstIntVal = cvv.lstIntValue;
                List<string> lstStrVal = cvv.lstStringValue;

                string usernameChanged = lstStrVal[0];
                string usernameOnTurn = lstStrVal[1];
                int status = (int)lstIntVal[0];

                // An empty username skips that part, so one event can update the turn without a
                // status pop, or the reverse.
                if (usernameChanged != string.Empty)
                {
                    int clientPos = GetPlayer(usernameChanged).clientPos;
                    StopAvatarRunTime(clientPos);
                    if (status == 1)
                    {
                        mEffect.AddPopStatusToPos(clientPos, "Bỏ sâm");
                    }
                    else
                    {
                        mEffect.AddPopStatusToPos(clientPos, "Báo sâm");
                    }
                }
                if (IsMe(usernameChanged))
                {
                    // Only when the local user's status changed is the action group switched to
                    // -1.
                    mActionBtnGroup.SetActiveGroup(-1, true);
                }
                if (usernameOnTurn != string.Empty)
                {
                    SetOnTurn(usernameOnTurn);
                }
                break;
        }
    }

    protected override void TweekStartGameForSam()
    {
        mActionBtnGroup.SetActiveGroup(GROUP_SAM, true);
        foreach (BasePlayer player in mArrTlPlayer)
        {
            StartAvatarRunTime(player.clientPos);
        }
    }
    #endregion
}
