using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;
using static Game.Tests.MaubinhGamesTests;

namespace Game.Tests
{
    /// <summary>
    /// Tiến lên (J14), sâm (J15) and phỏm (J16), played as a user plays them: from the start,
    /// against the game server stand-in and its stand-in player, by the Player's taps, read back
    /// from the screen.
    /// </summary>
    public class CardGamesTests
    {
        const string ACTION = "UI Root/PanelGameAction/ButtonAction(Clone)";
        const string HAND = "UI Root/PanelCard6h/Card";

        static List<string> Actions(Harness h)
        {
            return h.Show().Split('\n').Where(l => l.StartsWith("label " + ACTION + "/Label: "))
                .Select(l => l.Substring(("label " + ACTION + "/Label: ").Length)).ToList();
        }

        static CardDragDropScript Hand()
        {
            return (CardDragDropScript)EngineHost.Components("CardDragDropScript").First();
        }

        static List<int> Cards()
        {
            return Hand().GetListCard().Select(go => go.GetComponent<CardScript>().cardId).ToList();
        }

        // Raises just the cards given (taps on the hand).
        static void Raise(Harness h, params int[] cards)
        {
            List<int> hand = Cards(), raised = Hand().GetSelectedCard(false);
            for (int i = 0; i < hand.Count; i++)
                if (raised.Contains(hand[i]) != cards.Contains(hand[i]))
                    h.Do("call CardDragDropScript.OnCardClick \"" + HAND + i + "\"");
        }

        // Waits for one of the action groups named by their last button; gives its labels.
        static List<string> RunUntilActions(Harness h, params string[] last)
        {
            List<string> labels = null;
            h.RunUntil(() => (labels = Actions(h)).Count > 0 && last.Contains(labels.Last()));
            return labels;
        }

        // The koin of all players and stand-in players.
        static long Sum(Harness h)
        {
            return h.Server.Accounts.Values.Concat(Tables.Bots(h.Server)).Sum(a => a.Balance);
        }

        [Fact]
        public void J14_TienLen_DealPlaySkipToTheEnd()
        {
            using (Harness h = new Harness())
            {
                ToTable(h, "game_tlmn_full", "game_tlmn", "SceneGame4");
                h.RunUntilShown("Avatar0/LabelName: bot");
                long sum = Sum(h);
                Tap(h, "Bắt đầu");
                h.RunUntil(() => Cards().Count == 13);
                Assert.Contains("label UI Root/Avatar0/LabelCardLeft: 13", h.Show());

                RunUntilActions(h, "Đánh bài");
                Tap(h, "Đánh bài");
                Assert.Contains("PanelToast(Clone)/LabelMessage: Hãy chọn quân bài để đánh", h.Show());

                // The stand-in player skips every trick it does not lead; the user skips once
                // where he may, else plays his first card.
                bool skipped = false;
                while (Cards().Count > 0)
                {
                    RunUntilActions(h, "Đánh bài");
                    if (!skipped && Actions(h).Contains("Bỏ lượt"))
                    {
                        Tap(h, "Bỏ lượt");
                        skipped = true;
                        h.RunUntilShown("LabelPopStatus(Clone): Bỏ lượt");
                        continue;
                    }
                    int left = Cards().Count;
                    Raise(h, Cards()[0]);
                    Tap(h, "Đánh bài");
                    h.RunUntil(() => Cards().Count == left - 1);
                }
                RunUntilActions(h, "Ván mới");
                Assert.True(RunUntilBalance(h, "Avatar6") > 50000);
                Assert.Equal(sum, Sum(h));
            }
        }

        [Fact]
        public void J15_Sam_CalledSamWinsTwentyStakes()
        {
            using (Harness h = new Harness())
            {
                ToTable(h, "game_xam_full", "game_xam", "SceneGame4");
                Tap(h, "Bắt đầu");
                h.RunUntil(() => Cards().Count == 10);
                h.RunUntilShown("LabelPopStatus(Clone): Bỏ sâm");
                Tap(h, "Báo sâm");
                h.RunUntilShown("Bạn có chắc chắn muốn báo sâm?");
                h.Do("call ConfirmBoxScript.ButtonYesClick");
                h.RunUntilShown("LabelPopStatus(Clone): Báo sâm");

                // The caller leads every trick: the stand-in player skips them all.
                while (Cards().Count > 0)
                {
                    int left = Cards().Count;
                    RunUntilActions(h, "Đánh bài");
                    Raise(h, Cards()[0]);
                    Tap(h, "Đánh bài");
                    h.RunUntil(() => Cards().Count == left - 1);
                }
                RunUntilActions(h, "Ván mới");
                Assert.Equal(50000 + 20 * 100, RunUntilBalance(h, "Avatar6"));
            }
        }

        // The highest card out of the hand.
        static void Discard(Harness h)
        {
            if (RunUntilActions(h, "Đánh bài", "Ván mới").Last() == "Ván mới")
                return;
            int left = Cards().Count;
            Raise(h, Cards().Max());
            Tap(h, "Đánh bài");
            h.RunUntil(() => Cards().Count == left - 1 || Actions(h).Contains("Ván mới"));
        }

        [Fact]
        public void J16_Phom_DrawDiscardLayDownToTheResult()
        {
            using (Harness h = new Harness())
            {
                ToTable(h, "game_phom_full", "game_phom", "SceneGame4");
                h.RunUntilShown("Avatar0/LabelName: bot");
                long sum = Sum(h);
                Tap(h, "Bắt đầu");
                h.RunUntil(() => Cards().Count == 10);

                // The host begins: a discard, then three turns of a draw; after the last draw the
                // server asks him to lay down, and he raises all his cards (the server sorts out
                // the phỏm) and discards. The stand-in player lays down last, which ends the round
                // (or a hand all in phỏm does at once: ù).
                Discard(h);
                for (int turn = 2; turn <= 4; turn++)
                {
                    RunUntilActions(h, "Bốc bài");
                    Tap(h, "Bốc bài");
                    h.RunUntil(() => Cards().Count == 10);
                    if (turn < 4)
                        Discard(h);
                }
                RunUntilActions(h, "Hạ phỏm");
                Raise(h, Cards().ToArray());
                Tap(h, "Hạ phỏm");
                h.RunUntil(() => Regex.IsMatch(h.Show(), "LabelPopStatus\\(Clone\\): (Hạ phỏm|Móm)"));
                Discard(h);
                RunUntilActions(h, "Ván mới");
                h.RunUntil(() => Regex.IsMatch(h.Show(), "LabelPopStatus\\(Clone\\): (Nhất|Ù)"));
                Assert.NotEqual(50000, RunUntilBalance(h, "Avatar6"));
                Assert.Equal(sum, Sum(h));
            }
        }
    }
}
