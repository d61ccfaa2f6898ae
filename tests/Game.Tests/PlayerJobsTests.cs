/*
 * Drives the player's own screens through the Harness: profile and VIP details, achievements,
 * avatar upload, password change, gender, phone activation and the safe box. Each test logs in a
 * fresh account, acts by taps and typing, then checks both the text shown and the server-side
 * Account or Player fields that should have changed. OpenProfile is the common entry: it goes from
 * the lobby to the info scene and waits until the panel shows the player's name, so later reads
 * see a filled panel.
 */
using System;
using System.IO;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The player's own jobs J32-J37, run as a new user runs them: from the start, against the game
    /// server stand-in, by the Player's taps and typing, read back from the screen.
    /// </summary>
    public class PlayerJobsTests
    {
        /// <summary>
        /// Waits for the screen name rather than for the scene alone, because the scene appears
        /// before its profile data arrives.
        /// </summary>
        static void OpenProfile(Harness h, string name)
        {
            h.Do("call GamesScene.ButtonInfoClick");
            h.RunUntilScene("ScenePlayerInfo");
            h.RunUntilShown("PanelInfo/LabelScreenName: " + name);
        }

        [Fact]
        public void J32_ProfileShowsTheAccountAchievementsAndVipBenefits()
        {
            using (Harness h = new Harness())
            {
                // An account richer than alice's 123456, so the rank expected below is 2.
                h.AddAccount("bob", "secret1", 900000);
                // A table with one win (+500) and one loss (−100) for alice; its game code bacay
                // is what the achievements tab shows as Ba cây with 1 win and 1 loss.
                Table t = new Table { Server = h.Server, Id = 99, GameCode = "bacay" };
                t.History.Add(new History { User = "alice", Change = 500 });
                t.History.Add(new History { User = "alice", Change = -100 });
                Tables.All(h.Server).Add(t);
                h.LogIn("alice", 123456);

                OpenProfile(h, "alice");
                string shown = h.Show();
                Assert.Contains("PanelInfo/LabelId: ID: alice", shown);
                // 123456 Koin shown with a dot thousands separator.
                Assert.Contains("PanelInfo/LabelKoin: 123.456", shown);
                Assert.Contains("PanelInfo/LabelRank: Xếp hạng: 2", shown);
                Assert.Contains("PanelInfo/LabelVipTitle: Người chơi phổ thông", shown);
                Assert.Contains("PanelInfo/LabelPercent: 10%", shown);
                Assert.Contains("PanelInfo/LabelVipDescNext: Còn 90% Exp để lên Vip Bạc", shown);

                h.Do("call ButtonToggle.ButtonClick \"UI Root/AnchorCenter/ButtonAchievement\"");
                shown = h.Show();
                Assert.Contains("CellPlayerGameInfo(Clone)/mLblGame: Ba cây", shown);
                Assert.Contains("CellPlayerGameInfo(Clone)/mLblWin: 1", shown);
                Assert.Contains("CellPlayerGameInfo(Clone)/mLblLose: 1", shown);

                h.Do("call PlayerInfoScene.ButtonQuyenLoiClick");
                h.RunUntilShown("PanelQuyenLoi_2(Clone)/TextQL: Thắng trong bàn chơi");
                // The benefits text is read from BemContext.htmlQuyenloi rather than from the
                // screen.
                Assert.Contains("Vip Bạc: nhận thêm 10% khi nạp Koin", BemContext.GetInstance().htmlQuyenloi);
            }
        }

        [Fact]
        public void J33_TheGalleryPictureBecomesTheAvatar()
        {
            // A 4×4 PNG under a unique temp name; UNITY_DEVICE_IMAGE makes the gallery pick return
            // it, and the finally block clears the variable and deletes the file.
            string picture = Path.Combine(Path.GetTempPath(), "avatar-" + Guid.NewGuid().ToString("N") + ".png");
            Texture2D image = new Texture2D(4, 4);
            File.WriteAllBytes(picture, image.EncodeToPNG());
            Environment.SetEnvironmentVariable("UNITY_DEVICE_IMAGE", picture);
            try
            {
                using (Harness h = new Harness())
                {
                    Account a = h.LogIn("alice", 5000);
                    OpenProfile(h, "alice");

                    h.Do("call PlayerInfoScene.ButtonChangeAvtClick");
                    h.Do("call PanelChooseChangeAva.chooseAvaClick");
                    // Waits until the server has stored an avatar and the client's avatar name
                    // matches it, so the upload has completed on both sides.
                    h.RunUntil(() => a.Avatar != string.Empty && BemContext.GetInstance().imageAvatarName == a.Avatar);
                    h.RunUntil(() => EngineHost.Find("PanelInfo/TextureAvt").GetComponent<UITexture>().mainTexture != null);
                    // A width of 4 shows that the texture on the profile is the picked picture
                    // itself.
                    Assert.Equal(4, EngineHost.Find("PanelInfo/TextureAvt").GetComponent<UITexture>().mainTexture.width);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_DEVICE_IMAGE", null);
                File.Delete(picture);
            }
        }

        [Fact]
        public void J34_ChangedPasswordLogsIn()
        {
            using (Harness h = new Harness())
            {
                Account a = h.LogIn("alice", 5000);
                OpenProfile(h, "alice");

                h.Do("call PlayerInfoScene.ButtonChangePwdClick");
                h.Do("type \"UI Root/PanelChangePwd(Clone)/Content/TextPwd1\" newpass1");
                h.Do("type \"UI Root/PanelChangePwd(Clone)/Content/TextPwd2\" newpass2");
                h.Do("call PanelChangePwd.ButtonChangePwdClick");
                // The mismatch is on screen at once, without waiting, and the server password is
                // left unchanged until the second attempt.
                Assert.Contains("LabelMessage: Mật khẩu nhập lại không khớp", h.Show());
                h.Do("type \"UI Root/PanelChangePwd(Clone)/Content/TextPwd2\" newpass1");
                h.Do("call PanelChangePwd.ButtonChangePwdClick");
                h.RunUntilShown("mLblContent: Đổi mật khẩu thành công");
                // The server account now holds the new password, which the fresh login below has
                // to use.
                Assert.Equal("newpass1", a.Password);

                h.Do("call PlayerInfoScene.ButtonBackClick");
                h.RunUntilScene("SceneGames");
                h.Do("call GamesScene.ButtonBackClick");
                h.RunUntilScene("SceneLogin");
                // One step lets the login scene build its fields before the username and password
                // are typed.
                EngineHost.Step();
                h.Do("type TextFieldUsername alice");
                h.Do("type TextFieldPassword newpass1");
                h.Do("call LoginScene.ButtonLoginClick");
                h.RunUntilScene("SceneGames");
            }
        }

        [Fact]
        public void J35_ChosenGenderShowsTheLobbyToast()
        {
            using (Harness h = new Harness())
            {
                Account a = h.LogIn("alice", 5000);
                h.Do("call PanelSelectGender.ButtonFemaleClick");
                h.RunUntilShown("LabelMessage: Chọn giới tính thành công");
                // Choosing female is stored on the server account as gender 2.
                Assert.Equal(2, a.Gender);
            }
        }

        [Fact]
        public void J36_PhoneNumberWaitsForItsActivationSms()
        {
            using (Harness h = new Harness())
            {
                Account a = h.LogIn("alice", 5000);
                // The mobile activation button opens the phone form only once the server has set
                // this flag to 1, so the test waits for it first.
                h.RunUntil(() => BemContext.GetInstance().showFormActiveType == 1);

                h.Do("call GamesScene.ButtonActiveMobileClick");
                // Nine digits are refused on the spot; the ten-digit number is accepted and saved
                // on the account.
                h.Do("type \"UI Root/PanelMobileFirst(Clone)/Content/TextNumber\" 091234567");
                h.Do("call PanelMobileFirst.ButtonConfirmClick");
                Assert.Contains("LabelMessage: Định dạng Số điện thoại không đúng!", h.Show());
                h.Do("type \"UI Root/PanelMobileFirst(Clone)/Content/TextNumber\" 0912345678");
                h.Do("call PanelMobileFirst.ButtonConfirmClick");
                string shown = h.RunUntilShown("PanelMobileSecond(Clone)/Content/LabelMessage: Dùng số điện thoại 0912345678 soạn tin nhắn");
                // The SMS text names the account and the number it is sent to, 8079.
                Assert.Contains("ButtonSMSContent/Label: KH alice gửi 8079", shown);
                Assert.Equal("0912345678", a.Phone);
            }
        }

        [Fact]
        public void J37_SafeBoxDepositWithdrawAndSecondPassword()
        {
            using (Harness h = new Harness())
            {
                Account a = h.LogIn("alice", 50000);
                OpenProfile(h, "alice");
                h.Do("call ButtonToggle.ButtonClick \"UI Root/AnchorCenter/ButtonSafeBox\"");
                h.RunUntilShown("ButtonDoiMK/Label: Đặt mật khẩu");

                // With no second password every action asks for one first.
                h.Do("call PlayerInfoScene.RutKoinOnClick");
                // The same password typed twice sets box123 as the second password, after which
                // the button label changes from set to change.
                h.Do("type \"UI Root/PanelDatMKKet(Clone)/Content/TextPwd1\" box123");
                h.Do("type \"UI Root/PanelDatMKKet(Clone)/Content/TextPwd2\" box123");
                h.Do("call PanelSetPwdKet.ButtonSetPwdKetClick");
                h.RunUntilShown("ButtonDoiMK/Label: Đổi mật khẩu");
                h.Do("call PlayerInfoScene.RutKoinOnClick");
                // The box is still empty, so a withdrawal is refused straight away.
                Assert.Contains("LabelMessage: Tiền trong két không đủ để rút!", h.Show());

                h.Do("call PlayerInfoScene.GuiKoinOnClick");
                h.Do("call PanelGuiKoinKet.ButtonGuiKoinClick");
                // Depositing with the panel's default amount moves 1000 Koin: the box shows 1.000
                // and the wallet 50000 − 1000 = 49.000.
                string shown = h.RunUntilShown("PanelSafeBox/TextPwd2/Label: 1.000 Koin");
                Assert.Contains("PanelSafeBox/TextPwd1/Label: 49.000 Koin", shown);

                h.Do("call PlayerInfoScene.RutKoinOnClick");
                // With the slider value taken and the second password typed, all 1000 Koin come
                // back: box 0, wallet 50.000.
                h.Do("call PanelRutKoinKet.ValueSliderChanged");
                h.Do("type \"UI Root/PanelRutKoin2(Clone)/Content/TextPwd1\" box123");
                h.Do("call PanelRutKoinKet.ButtonRutKoinClick");
                shown = h.RunUntilShown("PanelSafeBox/TextPwd2/Label: 0 Koin");
                Assert.Contains("PanelSafeBox/TextPwd1/Label: 50.000 Koin", shown);

                h.Do("call PlayerInfoScene.DoiMatKhauOnClick");
                h.Do("type \"UI Root/PanelDoiMKKet(Clone)/Content/TextPwdOld\" box123");
                h.Do("type \"UI Root/PanelDoiMKKet(Clone)/Content/TextPwdNew1\" box456");
                h.Do("type \"UI Root/PanelDoiMKKet(Clone)/Content/TextPwdNew2\" box456");
                h.Do("call PanelChangePwdKet.ButtonChangePwdClick");
                h.RunUntilShown("mLblContent: Đổi mật khẩu cấp 2 thành công");
                // The server keeps the second password as "sPass" followed by what was typed, so
                // box456 is stored as sPassbox456.
                Assert.Equal("sPassbox456", GameServer.Player.Of(a).SecondPassword);
            }
        }
    }
}
