/*
 * Runs the dice games through the lobby as a user does. Sit finds a lobby button by its buttonId,
 * quick-plays into a table and returns the server's table once its round is open. Each test then
 * places bets by button calls and waits with RunUntilPlaying for that table's Playing flag to
 * change. It checks that the koin labels equal the payout worked out from the result the screen
 * shows. The constructor speeds up the static game timer. Table state is read under a lock on the
 * Server object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The dice games J26-J30 (xóc đĩa, its mini game X2, bầu cua, tài xỉu at a table, tài xỉu
    /// mini), run as a user runs them: from the lobby, by the Player's taps, read back from the
    /// screen. The server's rounds run ten times faster than they would.
    /// </summary>
    public class DiceGamesTests
    {
        /// <summary>
        /// Every lobby game button has this same path, so a command picks one of them by an index
        /// suffix [n].
        /// </summary>
        const string GAME_BUTTON = "UI Root/Scroll View/ButtonGame(Clone)";
        /// <summary>
        /// In-game action buttons share this path; the tests address them as ACTION[0], [1] and
        /// [2].
        /// </summary>
        const string ACTION = "UI Root/PanelGameAction/ButtonAction(Clone)";

        /// <summary>
        /// This is static and set for each test, like the timers of the other game tests.
        /// </summary>
        public DiceGamesTests()
        {
            DiceGame.TimeScale = 0.1;
        }

        // From the lobby to a table of the game of that lobby button (GamesScene's BUTTON_GAME_...),
        // once its first round has opened.
        static Table Sit(Harness h, int buttonId, string scene)
        {
            // The position of the wanted button in this list is used as the [n] in the click
            // command. This relies on the list order matching the command's index order.
            List<Component> buttons = EngineHost.Components("ButtonBaseScript").Where(c => EngineHost.PathOf(c.gameObject) == GAME_BUTTON).ToList();
            h.Do("call ButtonBaseScript.ButtonClick \"" + GAME_BUTTON + "[" + buttons.FindIndex(c => ((ButtonBaseScript)c).buttonId == buttonId) + "]\"");
            h.RunUntilScene("SceneTables");
            h.Do("call TablesScene.ButtonQuickPlayClick");
            h.RunUntilScene(scene);
            Table t = null;
            // The table must exist and have Playing true before Sit returns, so every test starts
            // inside an open round.
            h.RunUntil(() => { lock (h.Server) return (t = Tables.All(h.Server).FirstOrDefault()) != null && t.Playing; });
            // A digit after SumMoney shows that the client has drawn the table's totals.
            h.RunUntil(() => Regex.IsMatch(h.Show(), @"SumMoney: \d"));
            return t;
        }

        // Runs until the table's round has ended (playing false) or opened again (true).
        static void RunUntilPlaying(Harness h, Table t, bool playing)
        {
            // Waits up to 30 s rather than the default 10, since a full round may take longer.
            h.RunUntil(() => { lock (h.Server) return t.Playing == playing; }, 30);
        }

        static string Koin(long koin)
        {
            // Formats koin as the labels do, so expected labels match, for example "50.000".
            return RallatorUtil.FormatCurrency(koin);
        }

        [Fact]
        public void J26_XocdiaBetsDoubleCancelRebetAndTheBank()
        {
            using (Harness h = new Harness())
            {
                Account a = h.LogIn("lan", 50000);
                Table t = Sit(h, 100, "SceneGameXocdia");
                // The last chip chosen, X1, is the one used: each of the three bets below shows
                // 5.000, leaving 35.000.
                h.Do("call GameXocdia.ButtonKoinX5Click");
                h.Do("call GameXocdia.ButtonKoinX1Click");
                h.Do("call GameXocdia.ButtonChanClick");
                h.Do("call GameXocdia.ButtonLeClick");
                h.Do("call GameXocdia.Button4ChanClick");
                h.RunUntilShown("bet4Chan/MyMoney: 5.000");
                // ACTION[2] doubles every bet: 15.000 staked becomes 30.000, so the board drops
                // from 50.000 to 20.000 and chẵn shows 10.000.
                h.Do("call ButtonBaseScript.ButtonClick \"" + ACTION + "[2]\"");
                string shown = h.RunUntilShown("BoardMyKoin/Label: 20.000");
                Assert.Contains("betChan/MyMoney: 10.000", shown);
                // ACTION[0] cancels all bets and returns the board to 50.000.
                h.Do("call ButtonBaseScript.ButtonClick \"" + ACTION + "[0]\"");
                h.RunUntilShown("BoardMyKoin/Label: 50.000");
                h.Do("call GameXocdia.ButtonChanClick");
                h.RunUntilShown("betChan/MyMoney: 5.000");

                RunUntilPlaying(h, t, false);
                h.RunUntilShown("BoardMyKoin/Label: " + Koin(a.Balance));
                // Only the single 5.000 chẵn bet is left in the round, so the balance moves by
                // exactly 5.000 either way.
                Assert.True(a.Balance == 45000 || a.Balance == 55000);

                RunUntilPlaying(h, t, true);
                h.RunUntilShown("betChan/MyMoney: 0");
                // ACTION[1] places the previous round's bet again. A second press at once is
                // refused with the 5 s wait message.
                h.Do("call ButtonBaseScript.ButtonClick \"" + ACTION + "[1]\"");
                h.RunUntilShown("betChan/MyMoney: 5.000");
                h.Do("call ButtonBaseScript.ButtonClick \"" + ACTION + "[1]\"");
                Assert.Contains("LabelMessage: Bạn phải đợi 5s để thực hiện tiếp thao tác này", h.Show());

                RunUntilPlaying(h, t, false);
                // Asked between rounds; the user then takes the bank, shown in Avatar0.
                h.Do("call GameXocdia.ButtonLamCaiClick");
                shown = h.RunUntilShown("Bạnđã cầm cái");
                Assert.Contains("Avatar0/LabelName: lan", shown);
                Assert.Contains("Label: Bán chẵn", shown);
            }
        }

        [Fact]
        public void J27_AWinIsOfferedX2AndPlayed()
        {
            using (Harness h = new Harness())
            {
                Account a = h.LogIn("lan", 50000);
                Table t = Sit(h, 100, "SceneGameXocdia");
                // A known draw: chẵn, so the bet on it wins the first round.
                lock (h.Server)
                    h.Server.Random = new System.Random(2);
                // This stays 0 until a round ends with a higher balance; it then holds that
                // balance and ends the loop.
                long won = 0;
                // At most 12 rounds are tried for a win.
                for (int i = 0; i < 12 && won == 0; i++)
                {
                    RunUntilPlaying(h, t, true);
                    h.RunUntilShown("betChan/MyMoney: 0");
                    h.Do("call GameXocdia.ButtonChanClick");
                    h.RunUntilShown("betChan/MyMoney: 5.000");
                    // Read after the 5.000 stake has been taken, so any rise after the round means
                    // a win.
                    long bet = a.Balance;
                    RunUntilPlaying(h, t, false);
                    lock (h.Server)
                        won = a.Balance > bet ? a.Balance : 0;
                }
                h.RunUntilShown("PopupMini(Clone)");
                h.Do("call PoupMiniGameXocDia.OnclickPlayMiniGame");
                h.Do("call GameMiniXocDia.BtnClickChoseRed");
                h.RunUntil(() => !h.Show().Contains("PanelMiniGameXocdia(Clone)"));
                // X2 moves 5.000 either way from the balance right after the win.
                Assert.True(a.Balance == won + 5000 || a.Balance == won - 5000);
                h.RunUntilShown("BoardMyKoin/Label: " + Koin(a.Balance));
            }
        }

        [Fact]
        public void J28_BaucuaPaysEachDieOfTheFacesBet()
        {
            using (Harness h = new Harness())
            {
                h.LogIn("lan", 50000);
                Table t = Sit(h, 111, "SceneGameBaucua");
                h.Do("call GameBaucua.ButtonBauClick");
                h.Do("call GameBaucua.ButtonCuaClick");
                h.Do("call GameBaucua.ButtonCaClick");
                // Three 5.000 bets take 50.000 down to 35.000.
                h.RunUntilShown("boardKoin/Label: 35.000");

                RunUntilPlaying(h, t, false);
                Match last = null;
                // Opens the history again each try until a line of three dice can be parsed.
                h.RunUntil(() => { h.Do("call GameBaucua.ButtonHistoryClick"); return (last = Regex.Match(h.Show(), @"LabelHistory: (\d) - (\d) - (\d)")).Success; });
                int[] dice = Enumerable.Range(1, 3).Select(i => int.Parse(last.Groups[i].Value)).ToArray();
                // Bầu is face 2, cua 5, cá 4: each 5.000 comes back with 5.000 for each die.
                long back = new[] { 2, 5, 4 }.Sum(f => dice.Count(d => d == f) == 0 ? 0 : 5000 * (1 + dice.Count(d => d == f)));
                h.RunUntilShown("boardKoin/Label: " + Koin(35000 + back));
            }
        }

        [Fact]
        public void J29_TaixiuAtATablePaysTheRightGate()
        {
            using (Harness h = new Harness())
            {
                h.LogIn("lan", 50000);
                Table t = Sit(h, 13, "SceneGame9");
                // The numbers imply X10 puts 1.000 on Tài and X5 puts 500 on Xỉu, 1.500 in all, so
                // the board shows 48.500.
                h.Do("call GameTaiXiu.ButtonKoinX10Click");
                h.Do("call GameTaiXiu.ButtonTaiClick");
                h.Do("call GameTaiXiu.ButtonKoinX5Click");
                h.Do("call GameTaiXiu.ButtonXiuClick");
                h.RunUntilShown("BoardKoin/Label: 48.500");

                RunUntilPlaying(h, t, false);
                string result = null;
                // Takes the text of the first LabelResult line and waits until it holds "=", so
                // the result is complete.
                h.RunUntil(() => (result = h.Show().Split("LabelResult: ")[1].Split('\n')[0]).Contains("="));
                // A win pays back twice the stake: Tài returns 2.000 and Xỉu returns 1.000.
                long back = result.EndsWith("Tài") ? 2000 : result.EndsWith("Xỉu") ? 1000 : 0;
                h.RunUntilShown("BoardKoin/Label: " + Koin(48500 + back));
            }
        }

        [Fact]
        public void J30_TaixiuMiniKoinInBetResultLogTopHelpKoinOut()
        {
            using (Harness h = new Harness())
            {
                Account a = h.LogIn("lan", 50000);
                h.Do("call PanelIconTaiXiuMini.OnClickIcon");
                h.RunUntilShown("PanelTaiXiuMini/mLblRoundState: Đặt cửa");
                h.Do("call PanelTaiXiuMini.BetTaiClick");
                // The mini game keeps its own koin, which is 0 at first.
                Assert.Contains("Koin chơi tài xỉu mini không đủ (0 koin)", h.Show());
                h.Do("call ConfirmBoxScript.ButtonYesClick");
                h.Do("type \"UI Root/PanelTxMiniTransferKoin(Clone)/mTxtKoin\" abc");
                h.Do("call PanelTxMiniTransferKoin.ButtonGoClick");
                Assert.Contains("LabelMessage: Giá trị không hợp lệ", h.Show());
                h.Do("call PanelTaiXiuMini.ButtonNhapKoinClick");
                h.Do("type \"UI Root/PanelTxMiniTransferKoin(Clone)/mTxtKoin\" 20.000");
                h.Do("call PanelTxMiniTransferKoin.ButtonGoClick");
                h.RunUntilShown("LabelMessage: Nhập Koin thành công");
                Assert.Contains("PanelTaiXiuMini/mLblBalance: 20.000", h.Show());
                // The 20.000 moved in leaves the account's 50000 at 30000.
                Assert.Equal(30000, a.Balance);

                h.Do("call PanelTaiXiuMini.BetTaiClick");
                h.Do("call TaiXiuBoxBet.ButtonKoin10KClick");
                h.Do("call TaiXiuBoxBet.ButtonKoin1KClick");
                h.Do("call TaiXiuBoxBet.ButtonBetClick");
                // A 10K chip plus a 1K chip stake 11.000 on Tài.
                h.RunUntilShown("mBoxTaiInfo/mLblKoinPlayer: 11.000");
                string state = null;
                h.RunUntil(() => (state = h.Show()).Contains("mLblRoundState: Tài") || state.Contains("mLblRoundState: Xỉu"), 30);
                // On Tài, 20.000 − 11.000 + 22.000 = 31.000. On Xỉu, 9.000 is left.
                long koin = state.Contains("mLblRoundState: Tài") ? 31000 : 9000;
                h.RunUntilShown("PanelTaiXiuMini/mLblBalance: " + Koin(koin));

                h.Do("call PanelTaiXiuMini.ButtonHistoryClick");
                string shown = h.RunUntilShown("CellLogTaiXiuMini(Clone)/mLblCuaDat: Tài");
                Assert.Contains("mLblKoinBet: 11.000", shown);
                h.Do("call PanelTaiXiuMini.ButtonTopClick");
                // The top panel's date label uses the test machine's current date in dd-MM-yyyy.
                h.RunUntilShown("LblToday: " + System.DateTime.Now.ToString("dd-MM-yyyy"));
                h.Do("call PanelTaiXiuMini.ButtonHelpClick");
                h.RunUntilShown("PanelHelpTaiXiuMini(Clone)/Content/LabelHelp: Tài xỉu mini");

                h.Do("call PanelTaiXiuMini.ButtonRutKoinClick");
                // Takes out all the mini koin, so the account ends at 30000 plus it.
                h.Do("type \"UI Root/PanelTxMiniTransferKoin(Clone)/mTxtKoin\" " + Koin(koin));
                h.Do("call PanelTxMiniTransferKoin.ButtonGoClick");
                h.RunUntilShown("LabelMessage: Rút Koin thành công");
                Assert.Equal(30000 + koin, a.Balance);
            }
        }
    }
}
