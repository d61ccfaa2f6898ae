using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The account jobs J1-J9, run as a new user runs them: from the start, against the game
    /// server stand-in, by the Player's taps and typing, read back from the screen.
    /// </summary>
    public class AccountJobsTests
    {
        /// <summary>
        /// Only types and clicks without waiting, so each caller follows with RunUntilScene,
        /// RunUntilShown or an immediate Show for a check the client makes before any request.
        /// </summary>
        static void LogIn(Harness h, string name, string password)
        {
            h.Do("type TextFieldUsername " + name);
            h.Do("type TextFieldPassword " + password);
            h.Do("call LoginScene.ButtonLoginClick");
        }

        [Fact]
        public void J1_FirstStartFallsBackToTheSavedServerAndShowsLogin_LaterStartLogsIn()
        {
            using (Harness h = new Harness())
            {
                Assert.Contains("label UI Root/AnchorTopLeft/LabelVersion: Phiên bản 4.3.81", h.Show());
                // This test starts no config endpoint and sets no URL map, so the config download
                // is expected to fail and the client falls back to its default settings.
                h.RunUntilShown("Lỗi tải cấu hình. Sử dụng thiết lập mặc định");
                h.ToLoginScreen();
                Assert.Contains("label UI Root/TextFieldUsername/Label: Tên đăng nhập", h.Show());
                // The fallback settings must carry the same recover-password SMS number that
                // Accounts.RecoverPwdSms holds; J8 builds its expected SMS link from the same
                // values.
                Assert.Equal(Accounts.RecoverPwdSms.serviceNumber, BemContext.GetInstance().mSyntaxRecoverPwd.serviceNumber);

                h.AddAccount("alice", "secret1", 7000);
                LogIn(h, "alice", "secret1");
                h.RunUntilScene("SceneGames");

                // The second Start reaches SceneGames with no LogIn call, so the login made in the
                // first run must be kept across starts.
                h.Start();
                h.RunUntilScene("SceneGames");
                h.RunUntilShown("label UI Root/Button Info/Label: alice");
            }
        }

        [Fact]
        public void J2_ThePickedServerIsUsed()
        {
            // A second game server that the player picks from the list; it is stopped in finally
            // even if an assertion fails.
            Server other = new Server().Start(0);
            using (Harness h = new Harness())
            {
                // The config download, pointed at the server's config endpoint: show 1, two servers,
                // the first one not the saved one.
                h.Server.StartConfig(0);
                h.Server.ConfigServers.Add("127.0.0.1:" + other.Port);
                h.Server.ConfigServers.Add("127.0.0.1:" + h.Server.Port);
                // Must be set before the client downloads its config, because WWW rewrites the URL
                // only in its constructor; it is cleared in finally so that J1 still sees a failed
                // download.
                Environment.SetEnvironmentVariable("UNITY_URL_MAP", "https://config.example/=http://127.0.0.1:" + h.Server.Config.Port + "/");
                try
                {
                    string shown = h.RunUntilShown("Chọn máy chủ");
                    Assert.Contains("CellSelection(Clone)/LabelTitle: Server 2", shown);

                    // The path names CellSelection(Clone) with no index, and Transform.Find takes
                    // the first child with that name, which is the cell for other; so the port
                    // must be other.Port, not h.Server.Port.
                    h.Do("call PanelSelection.ItemClick \"UI Root/PanelSelection(Clone)/Content/Scroll View/CellSelection(Clone)\"");
                    h.ToLoginScreen();
                    Assert.Equal(other.Port, ServerManager.GetInstance().GetServerInfo().mPort);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("UNITY_URL_MAP", null);
                    other.Stop();
                }
            }
        }

        [Fact]
        public void J3_LoginByName()
        {
            using (Harness h = new Harness())
            {
                h.AddAccount("alice", "secret1", 123456);
                h.ToLoginScreen();

                LogIn(h, "alice", "");
                // The empty password is rejected by the client itself, so the message is read
                // right away with no frames run.
                Assert.Contains("Hãy nhập tên tài khoản và mật khẩu", h.Show());

                LogIn(h, "alice", "wrong12");
                h.RunUntilShown("PanelMsgBox(Clone)/mLblContent: Tên đăng nhập hoặc mật khẩu không đúng");

                LogIn(h, "alice", "secret1");
                h.RunUntilScene("SceneGames");
                // An account created with 123456 Koin is expected to show as 123.456, with a dot
                // between the thousands.
                string shown = h.RunUntilShown("label UI Root/Button Koin/Label: 123.456");
                Assert.Contains("label UI Root/Button Info/Label: alice", shown);
            }
        }

        [Fact]
        public void J4_QuickLoginByTheDeviceId()
        {
            using (Harness h = new Harness())
            {
                h.ToLoginScreen();
                h.Do("call LoginScene.ButtonLoginQuickClick");
                h.RunUntilScene("SceneGames");
                h.RunUntilShown("label UI Root/Button Info/Label: guest1");
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, h.Server.Accounts["guest1"].DeviceId);
                // The saved login type after a quick login is expected to be 2.
                Assert.Equal(2, CommonPreference.GetInstance().GetLoginType());
            }
        }

        [Fact]
        public void J5_FacebookIsNotSignedIn()
        {
            using (Harness h = new Harness())
            {
                h.ToLoginScreen();
                h.Do("call LoginScene.ButtonLoginFbClick");
                // Runs a single frame, then checks that only a toast appeared: no loading box and
                // no scene change.
                EngineHost.Run(1);
                string shown = h.Show();
                Assert.Contains("PanelToast(Clone)/LabelMessage: Đăng nhập qua Facebook ...", shown);
                Assert.DoesNotContain("PanelLoadingBox", shown);
                Assert.Equal("SceneLogin", EngineHost.ActiveSceneName);
            }
        }

        [Fact]
        public void J6_RegisterChecksItsInputsThenLogsIn()
        {
            using (Harness h = new Harness())
            {
                h.AddAccount("alice", "secret1", 0);
                h.ToLoginScreen();
                h.Do("call LoginScene.ButtonRegisterClick");
                h.RunUntilScene("SceneRegister");
                // One more frame after the scene switch before typing; J7 does the same.
                EngineHost.Step();

                // Each row is username, password, repeated password, phone and expected message;
                // for example "abc" has 3 characters and fails the more-than-5 rule. Each message
                // is read straight after the click, so all four checks happen in the client.
                string[][] tries =
                {
                    new[] { "bob", "secret1", "secret1", "", "Hãy điền đầy đủ các thông tin" },
                    new[] { "bob", "abc", "abc", "0912345678", "Mật khẩu phải nhiều hơn 5 kí tự" },
                    new[] { "bob", "secret1", "secret2", "0912345678", "Mật khẩu nhập lại không khớp" },
                    new[] { "bob", "secret1", "secret1", "0912", "Số điện thoại không hợp lệ" },
                };
                foreach (string[] t in tries)
                {
                    h.Do("type TextFieldUsername " + t[0]);
                    h.Do("type TextFieldPassword " + t[1]);
                    h.Do("type TextFieldPassword2 " + t[2]);
                    h.Do("type TextFieldPhone " + t[3]);
                    h.Do("call RegisterScene.ButtonRegisterClick");
                    Assert.Contains("LabelMessage: " + t[4], h.Show());
                }

                // Both password fields still hold secret1 from the last row, so only the name and
                // phone are retyped; a taken name needs the server's answer, hence RunUntilShown.
                h.Do("type TextFieldUsername alice");
                h.Do("type TextFieldPhone 0912345678");
                h.Do("call RegisterScene.ButtonRegisterClick");
                h.RunUntilShown("LabelMessage: Tên tài khoản alice đã có người dùng");

                // Only the name changes; the phone 0912345678 typed above is kept.
                h.Do("type TextFieldUsername bob");
                h.Do("call RegisterScene.ButtonRegisterClick");
                h.RunUntilScene("SceneGames");
                h.RunUntilShown("label UI Root/Button Info/Label: bob");
            }
        }

        [Fact]
        public void J7_LinkAQuickAccountToARegisteredOne()
        {
            using (Harness h = new Harness())
            {
                h.ToLoginScreen();
                h.Do("call LoginScene.ButtonLoginQuickClick");
                h.RunUntilScene("SceneGames");
                h.RunUntilShown("PanelLinkAccount(Clone)/lblTitle: Liên kết tài khoản");

                h.Do("call PanelLinkAccount.ButtonOkToLinkClick");
                h.RunUntilScene("SceneRegister");
                EngineHost.Step();
                Assert.Contains("mLblSceneTitle: Liên kết tài khoản đăng ký", h.Show());
                h.Do("type TextFieldUsername carol");
                h.Do("type TextFieldPassword secret3");
                h.Do("type TextFieldPassword2 secret3");
                h.Do("type TextFieldPhone 0987654321");
                h.Do("call RegisterScene.ButtonRegisterClick");

                h.RunUntilScene("SceneGames");
                h.RunUntilShown("mLblContent: Liên kết thành công.");
                // Linking must bind the quick account's device id to the new account and store the
                // typed password.
                Account carol = h.Server.Accounts["carol"];
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, carol.DeviceId);
                Assert.Equal("secret3", carol.Password);
            }
        }

        [Fact]
        public void J8_RecoverPasswordOpensTheSms()
        {
            using (Harness h = new Harness())
            {
                h.ToLoginScreen();
                h.Do("call LoginScene.ButtonForgetPwdClick");
                h.Do("call PanelRecoverPwd.ButtonGoToClick");
                Assert.Contains("Hãy nhập tên đăng nhập", h.Show());

                h.Do("type \"PanelRecoverPwd(Clone)/Content/TextUsername\" alice");
                // h.Do returns what was printed; the expected line is the sms: link with the
                // service number, then a body of the service code, a space and the username.
                string printed = h.Do("call PanelRecoverPwd.ButtonGoToClick");
                Assert.Contains("OpenURL: sms:" + Accounts.RecoverPwdSms.serviceNumber + "?body=" + Accounts.RecoverPwdSms.serviceCode + " alice", printed);
            }
        }

        [Fact]
        public void J9_LogOutFromTheLobby()
        {
            using (Harness h = new Harness())
            {
                h.AddAccount("alice", "secret1", 10);
                h.ToLoginScreen();
                LogIn(h, "alice", "secret1");
                h.RunUntilScene("SceneGames");

                h.Do("call GamesScene.ButtonBackClick");
                h.ToLoginScreen();
                // Sessions is read under lock(h.Server). The wait ends when no session has a user;
                // an empty Sessions list passes as well.
                h.RunUntil(() => { lock (h.Server) return h.Server.Sessions.All(s => s.User == null); });
                // After logging out, the username field still shows alice.
                Assert.Contains("input UI Root/TextFieldUsername: alice", h.Show());
            }
        }
    }
}
