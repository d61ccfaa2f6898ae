/*
 * Runs the help, Q&A, feedback and settings screens as a logged-in user does, then checks the
 * screen against the Help data and records read from GameServer. J54 also restarts the client with
 * its saved preferences and checks that the settings and the server-side records both still hold.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The help and settings jobs J51-J54, run as a new user runs them: from the start, against the
    /// game server stand-in, by the Player's taps and typing, read back from the screen.
    /// </summary>
    public class HelpJobsTests
    {
        [Fact]
        public void J51_EachHelpTabShowsItsRules()
        {
            using (Harness h = new Harness())
            {
                h.LogIn("alice", 1000);
                h.Do("call GamesScene.ButtonMenuClick");
                h.Do("call PanelHomeMenu.ButtonHelpClick");
                h.RunUntilScene("SceneHelp");
                // One extra frame lets the help scene build its tab buttons before they are
                // clicked.
                EngineHost.Step();
                // The i-th code is the text expected from the i-th toggle button, so this order
                // must follow the tab order.
                string[] codes = { "phom", "xito", "tienlenmn", "tienlenmndc", "tienlenmnnhatantat", "bacay", "bacaychuong", "bing", "lieng", "lieng9p", "sam", "catte", "taixiu", "dieukhoan" };
                // The tabs are walked from last to first.
                for (int i = codes.Length - 1; i >= 0; i--)
                {
                    h.Do("call ButtonToggle.ButtonClick \"UI Root/ScrollViewGame/ButtonToggleHelp(Clone)[" + i + "]\"");
                    // Each tab must show exactly its Help text, with no loading box left at that
                    // moment.
                    Assert.DoesNotContain("PanelLoadingBox", h.RunUntilShown("mGoTextArea/mLabelContent: " + Help.Texts[codes[i]]));
                }
            }
        }

        [Fact]
        public void J52_QAndAListsTheChatWithTheSentMessage()
        {
            using (Harness h = new Harness())
            {
                h.LogIn("alice", 1000);
                h.Do("call GamesScene.ButtonHoidapClick");
                h.RunUntilScene("SceneHoiDapAM");
                // Half a second of game time lets the list load; it must start with no chat cells.
                EngineHost.Run(0.5f);
                Assert.DoesNotContain("CellHoidap", h.Show());
                foreach (string question in new[] { "Tôi nạp thẻ không được", "Xin hướng dẫn" })
                {
                    h.Do("type \"UI Root/AnchorCenter/TextChat\" " + question);
                    h.Do("call HoidapScene.ButtonChatClick");
                    // After sending, the chat field is empty.
                    Assert.Contains("input UI Root/AnchorCenter/TextChat: \n", h.Show());
                    h.RunUntilShown("Scroll View/CellHoidapUs(Clone)/LabelContent: " + question);
                }
                string shown = h.Show();
                // Splitting on the cell path gives one more piece than there are matches, so this
                // counts exactly two sent messages.
                Assert.Equal(2, shown.Split("CellHoidapUs(Clone)/LabelContent").Length - 1);
            }
        }

        [Fact]
        public void J53_FeedbackFromTheLobbyAndFromATable()
        {
            using (Harness h = new Harness())
            {
                h.LogIn("alice", 100000);
                const string text = "type \"UI Root/PanelFeedback(Clone)/Content/TextFeedback\" ";
                h.Do("call GamesScene.ButtonMenuClick");
                h.Do("call PanelHomeMenu.ButtonFeedbackClick");
                // "Hay quá" is under the 10-character minimum, so it is refused.
                h.Do(text + "Hay quá");
                h.Do("call PanelFeedback.ButtonSendClick");
                Assert.Contains("LabelMessage: Nội dung góp ý quá ngắn. Bạn hãy nhập ít nhất 10 kí tự", h.Show());
                h.Do(text + "Cần thêm bàn chơi tài xỉu");
                h.Do("call PanelFeedback.ButtonSendClick");
                Assert.Contains("LabelMessage: Đã gửi tin nhắn góp ý", h.Show());
                // The server stores the text with a "[unity - 4.3.81] " prefix that the client
                // adds.
                h.RunUntil(() => Help.Feedback.Any(f => f[0] == "alice" && f[1] == "[unity - 4.3.81] Cần thêm bàn chơi tài xỉu"));

                // Index 10 among the lobby buttons leads to a SceneGame4 table, from which
                // feedback is sent through the in-game menu.
                h.Do("call ButtonBaseScript.ButtonClick \"UI Root/Scroll View/ButtonGame(Clone)[10]\"");
                h.RunUntilScene("SceneTables");
                EngineHost.Step();
                h.Do("call TablesScene.ButtonQuickPlayClick");
                h.RunUntilScene("SceneGame4");
                EngineHost.Step();
                h.Do("call GameScriptFactory.ButtonBackClick");
                h.Do("call PanelInGameMenu.ButtonFeedbackClick");
                h.Do(text + "Bàn ba cây chạy tốt");
                h.Do("call PanelFeedback.ButtonSendClick");
                h.RunUntil(() => Help.Feedback.Any(f => f[0] == "alice" && f[1] == "[unity - 4.3.81] Bàn ba cây chạy tốt"));
            }
        }

        [Fact]
        public void J54_SettingsAreKeptAfterARestart()
        {
            using (Harness h = new Harness())
            {
                Account a = h.LogIn("alice", 1000);
                const string toggle = "call ButtonToggle.ButtonClick \"UI Root/PanelSetting(Clone)/{0}\"";
                string[] toggles = { "mGoToggleSound", "mGoToggleVibration", "mGoToggleMessage", "mGoToggleTxMini", "mBtnChangeInGame" };
                h.Do("call GamesScene.ButtonSettingClick");
                EngineHost.Step();
                // The server must list the user among the tài xỉu mini players before the settings
                // change, so that the later absence shows an effect.
                h.RunUntil(() => Help.TxMiniPlayers.Any(s => s.User == a));
                // The starting states are recorded so the check after the restart can expect each
                // one reversed.
                bool[] before = toggles.Select(On).ToArray();
                foreach (string t in toggles)
                    h.Do(string.Format(toggle, t));
                h.RunUntil(() => Help.OnlyFriendMessages(a));
                Assert.DoesNotContain("PanelIconTaiXiuMini", h.Show());

                // Start resets the engine and singletons but keeps PlayerPrefs, so the client logs
                // back in by itself.
                h.Start();
                h.RunUntilScene("SceneGames");
                h.RunUntilShown("label UI Root/Button Info/Label: alice");
                Assert.DoesNotContain("PanelIconTaiXiuMini", h.Show());
                h.Do("call GamesScene.ButtonSettingClick");
                EngineHost.Step();
                // Every toggle must come back flipped from its first state.
                Assert.Equal(before.Select(b => !b), toggles.Select(On));
                Assert.True(Help.OnlyFriendMessages(a));
                Assert.DoesNotContain(Help.TxMiniPlayers, s => s.User == a);
            }
        }

        /// <summary>
        /// Reads a toggle's state from its object under the open settings panel.
        /// </summary>
        static bool On(string toggle)
        {
            return GameObject.Find("UI Root/PanelSetting(Clone)/" + toggle).GetComponent<ButtonToggle>().mOn;
        }
    }
}
