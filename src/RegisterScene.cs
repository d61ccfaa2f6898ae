/*
 * Collects username, password, repeated password and phone from named input fields, checks them in
 * a fixed order, and sends either a link request or a registration through the shared session.
 * Server replies come back through OnDispatch. On success the typed credentials are saved to
 * preferences. A link success then queues a message event and leaves the scene, while a
 * registration success starts a normal login whose reply is handled as event 2. The static fields
 * mNavigateFrom and mLinkToQuickAccount decide the title, which request is sent and which scene
 * Back loads.
 */
using System;
using rallator.proto;
using UnityEngine;

public class RegisterScene : BaseScene
{
    [HideInInspector]
    public static string mRegisterMsg = string.Empty;

    public UILabel mLblSceneTitle;
    [HideInInspector]
    public static int mNavigateFrom = NAVIGATE_FROM_LOGIN;
    [HideInInspector]
    public static bool mLinkToQuickAccount = true;

    public const int NAVIGATE_FROM_LOGIN = 1;
    public const int NAVIGATE_FROM_PLAYER_INFO = 2;
    public const int NAVIGATE_FROM_GAMES_SELECT = 3;

    /// <summary>
    /// These three fields are filled only when no device id is known at click time.
    /// RegisterWithPreInputInformation reads them later.
    /// </summary>
    private string mTmpUsn;
    private string mTmpPwd;
    private string mTmpPhone;

    public override void Awake()
    {
        mShowPanelIconTxMini = false;

        if (mLinkToQuickAccount)
        {
            mLblSceneTitle.text = "Liên kết tài khoản đăng ký";
        }
    }


    public override void Start()
    {
        mRunCheckConnection = true;
        base.Start();
    }

    public void ButtonRegisterClick()
    {
        // The fields are looked up by object name on every click. If an object is renamed, Find
        // returns null and the GetComponent call throws.
        UIInput ipUsn = GameObject.Find("TextFieldUsername").GetComponent<UIInput>();
        UIInput ipPwd = GameObject.Find("TextFieldPassword").GetComponent<UIInput>();
        UIInput ipPwd2 = GameObject.Find("TextFieldPassword2").GetComponent<UIInput>();
        UIInput ipPhone = GameObject.Find("TextFieldPhone").GetComponent<UIInput>();

        string usn = ipUsn.value;
        string pwd = ipPwd.value;
        string pwd2 = ipPwd2.value;
        string phone = ipPhone.value;

        // Only the first failing check shows a toast. For example, a 5-character password fails at
        // the length check even if the repeat does not match.
        if (usn == string.Empty || pwd == string.Empty || pwd2 == string.Empty || phone == string.Empty)
        {
            ShowToastMessage("Hãy điền đầy đủ các thông tin");
        }
        else if (pwd.Length < 6)
        {
            ShowToastMessage("Mật khẩu phải nhiều hơn 5 kí tự");
        }
        else if (!pwd.Equals(pwd2))
        {
            ShowToastMessage("Mật khẩu nhập lại không khớp");
        }
        else if (phone.Length < 8)
        {
            ShowToastMessage("Số điện thoại không hợp lệ");
        }
        else
        {
            ShowDelayLoadingBox(1f);

            if (mLinkToQuickAccount)
            {
                RallatorContext.GetInstance().session.LinkToRegisterAccount(usn, pwd, phone);
            }
            else
            {
                // The context device id is set at startup by SplashScene, which stores an empty
                // string rather than null when none is found.
                string deviceId = RallatorContext.GetInstance().deviceId;
                if (deviceId == null || deviceId.Equals(string.Empty))
                {
                    // Backup info
                    mTmpUsn = usn;
                    mTmpPwd = pwd;
                    mTmpPhone = phone;

                    Debug.LogError("------- Call request permission");
                    RallatorContext.GetInstance().register = true;
                    BrarenixAndroidLib.RequestReadPhoneStatePermission();

                    RallatorContext.GetInstance().session.Register(usn, pwd, string.Empty, phone, RallatorContext.GetInstance().deviceId);
                }
                else
                {
                    RallatorContext.GetInstance().session.Register(usn, pwd, string.Empty, phone, deviceId);
                }
            }
        }
    }

    /// <summary>
    /// Resends the stored inputs with the given device id. Before ButtonRegisterClick has taken the
    /// empty-device-id branch, all three fields are still null.
    /// </summary>
    public void RegisterWithPreInputInformation(string deviceId)
    {
        RallatorContext.GetInstance().session.Register(mTmpUsn, mTmpPwd, string.Empty, mTmpPhone, deviceId);
    }

    protected override void OnKeyBack()
    {
        ButtonBackClick();
    }

    public void ButtonBackClick()
    {
        BackToPrevScene();
    }

    private void BackToPrevScene()
    {
        if (mNavigateFrom == NAVIGATE_FROM_GAMES_SELECT)
        {
            Application.LoadLevel("SceneGames");
        }
        else if (mNavigateFrom == NAVIGATE_FROM_LOGIN)
        {
            Application.LoadLevel("SceneLogin");
        }
        else
        {
            Application.LoadLevel("ScenePlayerInfo");
        }
    }

    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        int eventId = kEvent.eventId;
        switch (eventId)
        {
            case 1472:
                // The link succeeded. Credentials are read again from the input fields rather than
                // from a stored copy, then saved. A message event is added to
                // StaticData.listUnprocessedEvent for a later scene to handle.
                UIInput ipUsn = GameObject.Find("TextFieldUsername").GetComponent<UIInput>();
                UIInput ipPwd = GameObject.Find("TextFieldPassword").GetComponent<UIInput>();

                string usn = ipUsn.value;
                string pwd = ipPwd.value;

                CommonPreference.GetInstance().SaveUsername(usn);
                CommonPreference.GetInstance().SavePassword(pwd);

                CommonString response = new CommonString();
                response.value = "Liên kết thành công. Bạn có thể đăng nhập bằng tài khoản đăng ký hoặc chơi nhanh";

                KEvent e = new KEvent(905, response);
                StaticData.listUnprocessedEvent.Add(e);
                BackToPrevScene();
                break;



            case 135:
                // Expects at least one int and one string. Index 0 of each list holds the status
                // and the message.
                CommonVectorValue registerResponse = (CommonVectorValue)kEvent.dataObject;
                var lstIntRegister = registerResponse.lstIntValue;
                var lstStringRegister = registerResponse.lstStringValue;
                // status
                int regStatus = (int)lstIntRegister[0];
                string regMsg = (lstStringRegister[0]);
                // Failed
                if (regStatus == 0)
                {
                    ShowToastMessage(regMsg);
                }
                else
                {
                    UIInput ipUsnL = GameObject.Find("TextFieldUsername").GetComponent<UIInput>();
                    UIInput ipPwdL = GameObject.Find("TextFieldPassword").GetComponent<UIInput>();

                    string usnL = ipUsnL.value;
                    string pwdL = ipPwdL.value;
                    CommonPreference.GetInstance().SaveUsername(usnL);
                    CommonPreference.GetInstance().SavePassword(pwdL);

                    mRegisterMsg = regMsg;
                    Debug.Log("--- Register ok: " + mRegisterMsg);
                    ShowDelayLoadingBox(1f);
                    // Logs in with the typed credentials, and the reply arrives as event 2 below.
                    DoLoginNormal(usnL, pwdL);
                }

                break;



            case 2:
                // The login type held in the inherited mTmpLoginType is saved before the response
                // is processed.
                CommonPreference.GetInstance().SaveLoginType(mTmpLoginType);
                LoginResponse loginResponse = (LoginResponse)kEvent.dataObject;
                ProcessLoginResponse(loginResponse);
                break;


        }
    }
}
