using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Mậu binh (J17) and mậu binh chi át (J18), played as a user plays them: from the start,
    /// against the game server stand-in, by the Player's taps, read back from the screen.
    /// </summary>
    public class MaubinhGamesTests
    {
        const string ACTION = "UI Root/PanelGameAction/ButtonAction(Clone)";

        public MaubinhGamesTests()
        {
            // The client turns each chi a second after it comes: the next must come later than that.
            Maubinh.ChiDelay = 2;
            Maubinh.NextRound = 1;
            // No next round (bingnew) starts while a test still reads the last one's result.
            Maubinh.Show = 20;
        }

        /// <summary>
        /// A quick login, the game's button (then its sub-game's, when sub is not null), quick play.
        /// Buttons are told by their pictures.
        /// </summary>
        internal static void ToTable(Harness h, string game, string sub, string scene)
        {
            h.ToLoginScreen();
            h.Do("call LoginScene.ButtonLoginQuickClick");
            h.RunUntilScene("SceneGames");
            h.RunUntilShown("Scroll View/ButtonGame(Clone)");
            TapPicture(h, "UI Root/Scroll View/ButtonGame(Clone)", game);
            if (sub != null)
                TapPicture(h, "UI Root/SubGame/ButtonSubGame(Clone)", sub);
            h.RunUntilScene("SceneTables");
            h.Do("call TablesScene.ButtonQuickPlayClick");
            h.RunUntilScene(scene);
        }

        static void TapPicture(Harness h, string path, string sprite)
        {
            int at = EngineHost.Components("ButtonBaseScript").Where(c => EngineHost.PathOf(c.gameObject) == path).ToList()
                .FindIndex(c => c.GetComponent<UISprite>().spriteName == sprite);
            Assert.True(at >= 0, sprite);
            h.Do("call ButtonBaseScript.ButtonClick \"" + path + "[" + at + "]\"");
        }

        /// <summary>
        /// Taps the action button that shows that label, once it shows.
        /// </summary>
        internal static void Tap(Harness h, string label)
        {
            List<string> labels = null;
            h.RunUntil(() => (labels = h.Show().Split('\n').Where(l => l.StartsWith("label " + ACTION + "/Label: "))
                .Select(l => l.Substring(("label " + ACTION + "/Label: ").Length)).ToList()).Contains(label));
            h.Do("call ButtonBaseScript.ButtonClick \"" + ACTION + "[" + labels.IndexOf(label) + "]\"");
        }

        /// <summary>
        /// Waits for the user's balance on his avatar to be the one the server holds, and gives it.
        /// </summary>
        internal static long RunUntilBalance(Harness h, string avatar)
        {
            Account user = h.Server.Accounts["guest1"];
            h.RunUntil(() => h.Show().Contains("label UI Root/" + avatar + "/LabelKoin: " + RallatorUtil.FormatCurrency(user.Balance)));
            return user.Balance;
        }

        static List<int> Cards(string panel)
        {
            return EngineHost.Components("CardScript").Where(c => EngineHost.PathOf(c.gameObject).StartsWith("UI Root/" + panel))
                .Select(c => ((CardScript)c).cardId).ToList();
        }

        static bool Fouled(List<int> binh)
        {
            List<int> chi1 = binh.GetRange(0, 5), chi2 = binh.GetRange(5, 5), chi3 = binh.GetRange(10, 3);
            int s1 = MaubinhChiChecker.checkChi(chi1).mBinhState, s2 = MaubinhChiChecker.checkChi(chi2).mBinhState, s3 = MaubinhChiChecker.checkChi(chi3).mBinhState;
            return MaubinhChiChecker.checkThangTrang(binh).mBinhState == MaubinhChiChecker.KHONG_THANG_TRANG
                && (MaubinhChiChecker.isLung(chi1, s1, chi2, s2) || MaubinhChiChecker.isLung(chi2, s2, chi3, s3));
        }

        [Fact]
        public void J17_MauBinh_ArrangeFouledThenChiComparedAndPaid()
        {
            using (Harness h = new Harness())
            {
                ToTable(h, "game_maubinh_full", "game_maubinh", "SceneGame4");
                // A known deal without a whole-hand win, which would turn up only the winner's cards.
                lock (h.Server)
                    h.Server.Random = new System.Random(1);
                Tap(h, "Bắt đầu");
                h.RunUntilShown("/Label: Xếp xong");
                EngineHost.Run(3);
                List<int> hand = Cards("PanelCardMb6h");
                Assert.Equal(13, hand.Where(c => c >= 0).Distinct().Count());

                // The middle chi moved over the strongest one: a fouled hand, which the code marks.
                CardMaubinh6h card6h = (CardMaubinh6h)EngineHost.Components("CardMaubinh6h").First();
                if (!Fouled(card6h.GetListCardIdBinh()))
                    h.Do("call CardMaubinh6h.ButtonSwapChi12Click");
                EngineHost.Run(1);
                bool fouled = Fouled(card6h.GetListCardIdBinh());
                Assert.Equal(fouled, EngineHost.Components("UISprite").Any(s => ((UISprite)s).spriteName == "mb_binhlung"));

                Tap(h, "Xếp xong");
                // Each chi compared turns the stand-in's cards up, a chi at a time, and moves koin.
                h.RunUntil(() => Cards("PanelMbDeck").Count(c => c >= 0) == 13);
                Tap(h, "Ván mới");
                long balance = RunUntilBalance(h, "Avatar6");
                Assert.True(!fouled || balance <= Accounts.START_BALANCE);
            }
        }

        [Fact]
        public void J18_MauBinhChiAt_WatchSitDownArrangeAndPaid()
        {
            using (Harness h = new Harness())
            {
                ToTable(h, "game_maubinh_full", "game_maubinh_chi_at", "SceneGameMaubinh2");
                h.RunUntilShown("LabelMessage: Bạn đang ở chế độ xem");

                h.Do("call Gamb4Scene2.ButtonSitDownClick \"UI Root/SitDown6\"");
                string shown = h.RunUntilShown("label UI Root/Avatar6/LabelName: guest1");
                Assert.Contains("label UI Root/Avatar0/LabelName: bot", shown);

                h.RunUntilShown("/Label: Xếp xong");
                EngineHost.Run(3);
                Assert.Equal(13, Cards("PanelCardMb6h").Where(c => c >= 0).Distinct().Count());
                h.Do("call CardMaubinh6h.ButtonSwapChi12Click");
                Tap(h, "Xếp xong");

                // The result shows each chi, the aces and the whole-hand wins, then the balances.
                h.RunUntil(() => Cards("PanelMb2Deck").Count(c => c >= 0) == 13);
                RunUntilBalance(h, "Avatar6");
                Assert.Equal(0, Tables.All(h.Server).Single().Seats.Count(x => x.Playing));
            }
        }
    }
}
