using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using static Game.Tests.MaubinhGamesTests;

namespace Game.Tests
{
    /// <summary>
    /// Poker (J23), xì tố (J24) and cát tê (J25), played as a user plays them: from the start,
    /// against the game server stand-in, by the Player's taps, read back from the screen.
    /// </summary>
    public class PokerGamesTests
    {
        /// <summary>
        /// Path of the cloned action button; the cát tê loop reads its label to know when it is the
        /// player's turn to play.
        /// </summary>
        const string ACTION = "UI Root/PanelGameAction/ButtonAction(Clone)";

        /// <summary>
        /// xUnit builds a new instance for every test, so this setting is made again before each
        /// test runs.
        /// </summary>
        public PokerGamesTests()
        {
            // No hand of xì tố starts by itself while a test runs.
            Poker.NextHandSeconds = 60;
        }

        static void ToLobby(Harness h)
        {
            // A quick guest login, then waiting for the games scene and for at least one game
            // button in its list, leaves each test at the lobby.
            h.ToLoginScreen();
            h.Do("call LoginScene.ButtonLoginQuickClick");
            h.RunUntilScene("SceneGames");
            h.RunUntilShown("Scroll View/ButtonGame(Clone)");
        }

        static List<int> Cards(string under)
        {
            // Matches by path prefix, so a card at any depth under the panel counts. Ids below
            // zero are dropped, so only cards carrying an id are returned.
            return EngineHost.Components("CardScript").Where(c => EngineHost.PathOf(c.gameObject).StartsWith("UI Root/" + under))
                .Select(c => ((CardScript)c).cardId).Where(id => id >= 0).ToList();
        }

        static Seat Me(Harness h)
        {
            // Single throws unless the server holds exactly one table; the stand-up checks rely on
            // this returning null once guest1 has left the seat.
            return Tables.All(h.Server).Single().SeatOf("guest1");
        }

        [Fact]
        public void J23_Poker_BuyInCallBetCheckShowdownStandUp()
        {
            using (Harness h = new Harness())
            {
                ToLobby(h);
                // The button at index 3 in the game list opens the poker tables.
                h.Do("call ButtonBaseScript.ButtonClick \"UI Root/Scroll View/ButtonGame(Clone)[3]\"");
                h.RunUntilScene("ScenePokerTables");
                h.Do("call TablesPokerScene.ButtonQuickPlayClick");
                h.RunUntilShown("Hãy chọn vị trí để ngồi xuống bàn chơi.");

                // OK before an amount is picked: the panel refuses; then the least buy-in.
                h.Do("call AvatarPokerScript.ButtonAvatarClick \"UI Root/PanelAvatar/Avatar_0\"");
                h.RunUntilShown("TextInput/LabelMin: 2.000");
                // OK is pressed before ValueChanged, so the panel closes without seating anyone,
                // as the next two asserts check on screen and on the server.
                h.Do("call PanelBuyIn.ButtonOkClick");
                Assert.DoesNotContain("PanelBuyIn", h.Show());
                Assert.Empty(Tables.All(h.Server).Single().Seats);
                h.Do("call AvatarPokerScript.ButtonAvatarClick \"UI Root/PanelAvatar/Avatar_0\"");
                h.Do("call PanelBuyIn.ValueChanged");
                h.Do("call PanelBuyIn.ButtonOkClick");
                // The account drops by exactly the minimum shown on the panel, where 2.000 is 2000
                // in the client's money format.
                h.RunUntil(() => h.Server.Accounts["guest1"].Balance == Accounts.START_BALANCE - 2000);

                // The user deals and posts the small blind; he calls, then bets through the raise
                // panel, checks the turn and the river, and the hands are shown.
                h.RunUntil(() => Cards("PanelDeck").Count == 2);
                // Two card ids in the deck panel, before any board card is out, mark the first
                // betting round.
                Tap(h, "Theo 100");
                h.RunUntil(() => Cards("PanelDeck").Count == 5);
                Tap(h, "Cược");
                h.RunUntilShown("label UI Root/PanelAvatar/PanelRight/PanelRaise(Clone)/Content/LabelKoin: 200");
                Tap(h, "Đồng ý");
                h.RunUntilShown("BlindPot0/Label: 200");
                Tap(h, "Xem bài");
                Tap(h, "Xem bài");
                h.RunUntil(() => !Tables.All(h.Server).Single().Playing);
                // The count is reached when the player's two cards, the five board cards and the
                // opponent's two are all shown.
                h.RunUntil(() => Cards("PanelDeck").Count == 2 + 5 + 2);
                Seat me = Me(h);
                // The seat label must match the server's stack after the hand, formatted the way
                // the client formats money.
                h.RunUntilShown("label UI Root/PanelAvatar/Avatar_0/Content/LabelKoin: " + RallatorUtil.FormatCurrency(me.Money));

                // Standing up gives the stack back to the balance.
                long balance = h.Server.Accounts["guest1"].Balance + me.Money;
                h.Do("call GameScriptFactory.ButtonBackClick");
                h.Do("call PanelInGamePokerMenu.ButtonStandupClick");
                h.RunUntil(() => BemContext.GetInstance().balance == balance);
                Assert.Null(Me(h));
            }
        }

        [Fact]
        public void J24_XiTo_SeatedShowsACardRaisesFoldsStandsUpAndBuysIn()
        {
            using (Harness h = new Harness())
            {
                ToLobby(h);
                // Index 2 opens xì tố; quick play here seats the player at once with no buy-in
                // panel, as the name label shows.
                h.Do("call ButtonBaseScript.ButtonClick \"UI Root/Scroll View/ButtonGame(Clone)[2]\"");
                h.RunUntilScene("ScenePokerTables");
                h.Do("call TablesPokerScene.ButtonQuickPlayClick");
                h.RunUntilShown("label UI Root/goMyAVatar/LabelName: guest1");

                // Two cards to choose from; the one chosen is shown to the table.
                h.RunUntil(() => EngineHost.Components("PanelChooseCard").Any());
                h.Do("call PanelChooseCard.card2Click");
                h.RunUntil(() => Cards("PanelDeck").Count == 3);
                Tap(h, "Tố");
                h.RunUntilShown("PanelSetBlind(Clone)/Content/LabelTitle: Tố");
                h.Do("call PanelKoinSlider.ButtonOkClick");
                // The stand-in player calls: both pots show the raise.
                h.RunUntil(() => System.Text.RegularExpressions.Regex.Matches(h.Show(), "BlindPot\\d/Label: 200\n").Count == 2);
                h.RunUntil(() => Cards("PanelDeck").Count == 5);
                Tap(h, "Xem");
                h.RunUntil(() => Cards("PanelDeck").Count == 7);
                // With seven cards out the player folds instead of betting further.
                Tap(h, "Úp bỏ");
                h.RunUntilShown("label UI Root/goMyAVatar/LabelName: Úp bài");
                h.RunUntilShown("LabelKoinGrey(Clone): -200");
                long stack = Me(h).Money;
                // Money is conserved: account balance plus the stack left at the table is the
                // starting balance less only the 200 raise lost by folding.
                Assert.Equal(Accounts.START_BALANCE - 200, h.Server.Accounts["guest1"].Balance + stack);

                // Up from the seat, and down again with the least buy-in.
                h.Do("call GameScriptFactory.ButtonBackClick");
                h.Do("call PanelInGamePokerMenu.ButtonStandupClick");
                // Both conditions are needed: the server must have dropped the seat and the client
                // must have removed its own avatar label before a seat is clicked again.
                h.RunUntil(() => Me(h) == null && !h.Show().Contains("goMyAVatar/LabelName"));
                h.Do("call AvatarPokerScript.ButtonAvatarClick \"UI Root/PanelAvatar/Avatar_0\"");
                h.Do("call PanelBuyIn.ValueChanged");
                h.Do("call PanelBuyIn.ButtonOkClick");
                // The new stack appears on the player's own avatar label once seated again.
                h.RunUntilShown("label UI Root/goMyAVatar/LabelKoin: 1.900");
            }
        }

        [Fact]
        public void J25_CatTe_PlayOrFoldEachTrickChungAndPaid()
        {
            using (Harness h = new Harness())
            {
                ToLobby(h);
                // Index 14 opens cát tê, which goes through the general tables scene rather than
                // the poker one.
                h.Do("call ButtonBaseScript.ButtonClick \"UI Root/Scroll View/ButtonGame(Clone)[14]\"");
                h.RunUntilScene("SceneTables");
                h.Do("call TablesScene.ButtonQuickPlayClick");
                h.RunUntilScene("SceneGameCatte");
                Tap(h, "Bắt đầu");
                Tap(h, "Đánh bài");
                h.RunUntilShown("LabelMessage: Hãy nhấc một quân bài lên");

                // Each turn the first card: played, or thrown in when the server refuses it.
                Table t = Tables.All(h.Server).Single();
                while (t.Playing)
                {
                    // Each pass first waits for the player's turn, shown by the action button's
                    // play label, or for the game to end.
                    h.RunUntil(() => !t.Playing || h.Show().Contains(ACTION + "/Label: Đánh bài"));
                    if (!t.Playing)
                        break;
                    // The hand size and message box count are taken before playing: afterwards a
                    // smaller hand means the card was taken, and an extra message box means the
                    // server refused it.
                    int hand = Cards("PanelCard6h").Count;
                    int refused = h.Show().Split('\n').Count(l => l.Contains("PanelMsgBox(Clone)/mLblContent"));
                    // Card0, the first card of the hand, is the one lifted and played every turn.
                    h.Do("call CardDragDropScript.OnCardClick \"UI Root/PanelCard6h/Card0\"");
                    Tap(h, "Đánh bài");
                    h.RunUntil(() => !t.Playing || Cards("PanelCard6h").Count < hand
                        || h.Show().Split('\n').Count(l => l.Contains("PanelMsgBox(Clone)/mLblContent")) > refused);
                    // An unchanged hand while the game goes on means a refusal, so the player
                    // throws the card in instead and waits for the hand to shrink.
                    if (t.Playing && Cards("PanelCard6h").Count == hand)
                    {
                        Tap(h, "Thiệp bài");
                        h.RunUntil(() => !t.Playing || Cards("PanelCard6h").Count < hand);
                    }
                }
                Tap(h, "Ván mới");
                long balance = h.Server.Accounts["guest1"].Balance;
                // The balance must have moved from the start, so the game settled money, and the
                // client's label must then show the same amount.
                Assert.NotEqual(Accounts.START_BALANCE, balance);
                h.RunUntilShown("label UI Root/goMyAVatar/LabelKoin: " + RallatorUtil.FormatCurrency(balance));
            }
        }
    }
}
