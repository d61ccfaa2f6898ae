/*
 * Plays the three-card tables through the client as a user does: each test enters a table, taps
 * buttons by their labels, waits for screen text and compares koin read from the screen or from
 * the server's accounts. The constructor shortens the static round timers before each test.
 * ToTable, Tap and RunUntilBalance are imported from MaubinhGamesTests, and RunUntilBalance's
 * returned figure is what the raise and fold checks compare.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using static Game.Tests.MaubinhGamesTests;

namespace Game.Tests
{
    /// <summary>
    /// Ba cây (J19), ba cây chương (J20), liêng (J21) and liêng 9 người (J22), played as a user
    /// plays them: from the start, against the game server stand-in, by the Player's taps, read
    /// back from the screen.
    /// </summary>
    public class BacayGamesTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so these static timers are set again before
        /// each one; being static, they also stay set for any later test in the process.
        /// </summary>
        public BacayGamesTests()
        {
            Bacay.BetTime = 3;
            Bacay.FlipTime = 3;
            Bacay.NextRound = 0.5;
            Lieng.BotTime = 0.1;
            Lieng.NextRound = 0.5;
        }

        /// <summary>
        /// Clicks the first card of the user's hand. J19 does this before tapping Lật tất.
        /// </summary>
        static void FlipOne(Harness h)
        {
            h.Do("call CardDragDropScript.OnCardClick \"UI Root/PanelCard6h/Card0\"");
        }

        [Fact]
        public void J19_BaCay_HostIsRefusedAStake_PlaysBankerThenStakesAgainstTheNext()
        {
            using (Harness h = new Harness())
            {
                // A null second argument is passed for ba cây; the liêng tests pass a table
                // variant there.
                ToTable(h, "game_3cay", null, "SceneGame4");
                Tap(h, "Cài đặt");
                // The user is host here, and the blind change is answered with the message awaited
                // next.
                h.Do("call PanelHostMenu.ButtonChangeBlindClick");
                h.RunUntilShown("LabelMessage: Bạn đang là chủ bàn");

                Tap(h, "Bắt đầu");
                h.RunUntilShown("/Label: Lật tất");
                FlipOne(h);
                Tap(h, "Lật tất");
                Tap(h, "Ván mới");
                // The returned balance is not used; the call only waits for the banker round to
                // settle.
                RunUntilBalance(h, "Avatar6");

                // The banker passed on: the user stakes twice the blind and is ready.
                Tap(h, "Đặt cược");
                // One setCongClick step before OK makes the stake 200, as BlindPot6 then shows.
                h.Do("call PanelKoinSlider.setCongClick");
                h.Do("call PanelKoinSlider.ButtonOkClick");
                h.RunUntilShown("label UI Root/PanelDeck/BlindPot6/Label: 200");
                Tap(h, "Sẵn sàng");
                Tap(h, "Lật tất");
                h.RunUntilShown("/Label: Ván mới");
                Assert.Contains(" điểm", h.Show());
                RunUntilBalance(h, "Avatar6");
            }
        }

        [Fact]
        public void J20_BaCayChuong_StakeSideBetsFlipAndPaid()
        {
            using (Harness h = new Harness())
            {
                ToTable(h, "game_3cay_chuong", null, "SceneGame9");
                // First round: the user is the banker; then the banker passes on.
                Tap(h, "Lật tất");
                // Flipping the cards brings up the side-bet requests that the steps below answer.
                h.RunUntilShown("RequestPrivateBlind");
                Tap(h, "Đặt cược");
                h.Do("call PanelKoinSlider.ButtonOkClick");
                // Single() also asserts that the server holds exactly one table.
                Seat me = Tables.All(h.Server).Single().SeatOf("guest1");
                // Waiting on the server's pot first makes sure the stake has arrived before the
                // label is compared with it.
                h.RunUntil(() => me.PotMoney > 100);
                h.RunUntilShown("label UI Root/PanelDeck/BlindPot0/Label: " + RallatorUtil.FormatCurrency(me.PotMoney));

                // A side bet asked of the stand-in who did not ask one, and the one asked agreed.
                string seat = h.Show().Contains("RequestPrivateBlind2") ? "3" : "2";
                // If seat 2's request is already on screen, the user asks seat 3 and accepts seat
                // 2's request, or the other way round. Either way both private pots reach 100.
                h.Do("call BacayChuongDeck.ButtonPrivateBlindClick \"UI Root/PanelDeck/ButtonPrivateBlind" + seat + "\"");
                h.Do("call PanelKoinSlider.ButtonOkClick");
                h.Do("call BacayChuongDeck.ButtonAcceptPrivateBlindClick \"UI Root/PanelDeck/RequestPrivateBlind" + (seat == "3" ? "2" : "3") + "\"");
                h.RunUntilShown("PrivateBlindPot2/Label: 100");
                h.RunUntilShown("PrivateBlindPot3/Label: 100");

                h.RunUntilShown("/Label: Lật tất");
                // Clicks Card0 to Card2 one at a time.
                for (int i = 0; i < 3; i++)
                    h.Do("call CardDragDropScript.OnCardClick \"UI Root/PanelCard6h/Card" + i + "\"");
                h.RunUntilShown(" điểm");
                RunUntilBalance(h, "Avatar0");
            }
        }

        [Fact]
        public void J21_Lieng_CallRaiseAndFold()
        {
            using (Harness h = new Harness())
            {
                ToTable(h, "game_lieng", "game_lieng_4p", "SceneGame4");
                Tap(h, "Bắt đầu");
                Tap(h, "Theo");
                Tap(h, "Ván mới");
                long balance = RunUntilBalance(h, "Avatar6");

                // A raise to two blinds, which the stand-in calls: three blinds won or lost.
                Tap(h, "Bắt đầu");
                Tap(h, "Tố");
                h.Do("call PanelKoinSlider.setCongClick");
                h.Do("call PanelKoinSlider.ButtonOkClick");
                h.RunUntilShown("LabelPopStatus(Clone): Tố 200");
                Tap(h, "Ván mới");
                long raised = RunUntilBalance(h, "Avatar6");
                // Abs lets the check pass whether the round was won or lost.
                Assert.Equal(300, System.Math.Abs(raised - balance));

                Tap(h, "Bắt đầu");
                Tap(h, "Úp bỏ");
                Tap(h, "Ván mới");
                // Folding right after the start costs only the blind: a balance of 50300 becomes
                // 50200.
                Assert.Equal(raised - 100, RunUntilBalance(h, "Avatar6"));
            }
        }

        [Fact]
        public void J22_Lieng9_RaiseThenFoldInTheNextRound()
        {
            using (Harness h = new Harness())
            {
                ToTable(h, "game_lieng", "game_lieng_9p", "SceneGame9");
                Tap(h, "Tố");
                // No setCongClick here, so the raise stays at the slider's first value and the
                // status shows Tố 10.
                h.Do("call PanelKoinSlider.ButtonOkClick");
                h.RunUntilShown("LabelPopStatus(Clone): Tố 10");
                h.RunUntilShown("LabelPopStatus(Clone): Theo");
                long first = RunUntilBalance(h, "Avatar0");

                Tap(h, "Úp bỏ");
                // The server-side balance is checked first; the next line then waits for the
                // avatar to show it.
                h.RunUntil(() => h.Server.Accounts["guest1"].Balance == first - 100);
                RunUntilBalance(h, "Avatar0");
            }
        }
    }
}
