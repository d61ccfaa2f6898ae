using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using rallator.proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The lobby and table jobs J10-J13 and the poker tutorial J31, run as a new user runs them:
    /// from the start, against the game server stand-in, by the Player's taps and typing, read back
    /// from the screen. A second player at a table is a plain connection to the server (RawClient).
    /// </summary>
    public class LobbyJobsTests
    {
        /// <summary>
        /// Every lobby game button is a clone with this same path, so a single one is addressed by
        /// a bracketed index after the path.
        /// </summary>
        const string GAME_BUTTON = "UI Root/Scroll View/ButtonGame(Clone)";
        /// <summary>
        /// Rows of the shared selection panel, used by the invite, kick and player-count lists; a
        /// bare path acts on the first row.
        /// </summary>
        const string CELL = "UI Root/PanelSelection(Clone)/Content/Scroll View/CellSelection(Clone)";

        /// <summary>
        /// Taps the lobby's button of that id (GamesScene's BUTTON_GAME_...) and then, for a group,
        /// the sub-game at that place.
        /// </summary>
        static void OpenGame(Harness h, int buttonId, int sub = -1)
        {
            // Collects the game-button clones in the order EngineHost.Components lists them; the
            // position of the wanted buttonId in that list becomes the index in the path.
            List<Component> buttons = EngineHost.Components("ButtonBaseScript").Where(c => EngineHost.PathOf(c.gameObject) == GAME_BUTTON).ToList();
            h.Do("call ButtonBaseScript.ButtonClick \"" + GAME_BUTTON + "[" + buttons.FindIndex(c => ((ButtonBaseScript)c).buttonId == buttonId) + "]\"");
            // A negative sub, the default, stops after the lobby button, which is all a single
            // game needs.
            if (sub >= 0)
                h.Do("call ButtonBaseScript.ButtonClick \"UI Root/SubGame/ButtonSubGame(Clone)[" + sub + "]\"");
        }

        /// <summary>
        /// Taps the second action button at the table, then calls the named handler on
        /// PanelHostMenu.
        /// </summary>
        static void HostMenu(Harness h, string item)
        {
            h.Do("call ButtonBaseScript.ButtonClick \"UI Root/PanelGameAction/ButtonAction(Clone)[1]\"");
            h.Do("call PanelHostMenu." + item);
            // One frame is stepped so that whatever the menu item opened gets a frame before the
            // next command acts on it.
            EngineHost.Step();
        }

        /// <summary>
        /// Opens the in-game menu through the table's back button and calls one of its handlers,
        /// with no frame in between.
        /// </summary>
        static void InGameMenu(Harness h, string item)
        {
            h.Do("call GameScriptFactory.ButtonBackClick");
            h.Do("call PanelInGameMenu." + item);
        }

        [Fact]
        public void J10_LobbyShowsBalanceTopPlayersAndGames_GroupsAndMenuLeadOn()
        {
            using (Harness h = new Harness())
            {
                // DisabledGames lives on the static Lobby class, so the added entry would carry
                // over into later tests; the finally block takes it out even when an assertion
                // fails.
                Lobby.DisabledGames.Add("xito");
                try
                {
                    h.AddAccount("giau", "secret1", 900000);
                    h.AddAccount("kha", "secret1", 300000);
                    h.AddAccount("vua", "secret1", 2000);
                    h.LogIn("lan", 123456);
                    // The balance of 123456 is expected to appear as "123.456", with dots between
                    // the groups of thousands.
                    h.RunUntilShown("label UI Root/Button Koin/Label: 123.456");
                    int[] shown = EngineHost.Components("ButtonBaseScript").Where(c => EngineHost.PathOf(c.gameObject) == GAME_BUTTON)
                        .Select(c => ((ButtonBaseScript)c).buttonId).ToArray();
                    Assert.Contains(1, shown);
                    // With "xito" disabled, the lobby must not offer button 110, the one J31
                    // opens.
                    Assert.DoesNotContain(110, shown);

                    // The tycoon avatars arrive after the lobby does, so the test waits for at
                    // least one before tapping the first of them.
                    h.RunUntil(() => EngineHost.Components("TycoonAvatar").Any());
                    h.Do("call TycoonAvatar.TycoonClick \"UI Root/mLstTycoon0\"");
                    // The first tycoon is expected to be giau, who has the largest balance of the
                    // four accounts (900000).
                    Assert.Contains("PanelPlayerInfo(Clone)/Content/LabelName: giau", h.Show());
                    h.Do("call PanelPlayerInfo.ButtonCloseClick");

                    OpenGame(h, 1);
                    // Button 1 is a group with exactly two sub-games; the second of them leads to
                    // the Phỏm SOLO table list.
                    Assert.Equal(2, EngineHost.Components("ButtonBaseScript").Count(c => EngineHost.PathOf(c.gameObject) == "UI Root/SubGame/ButtonSubGame(Clone)"));
                    h.Do("call ButtonBaseScript.ButtonClick \"UI Root/SubGame/ButtonSubGame(Clone)[1]\"");
                    h.RunUntilScene("SceneTables");
                    h.RunUntilShown("label UI Root/LabelGameName: Phỏm SOLO");
                    h.Do("call TablesScene.ButtonBackClick");
                    h.RunUntilScene("SceneGames");

                    h.RunUntilShown("Button Info/Label: lan");
                    // After the round trip through the table list, the rebuilt lobby must still
                    // hide button 110.
                    Assert.DoesNotContain(EngineHost.Components("ButtonBaseScript"), c => EngineHost.PathOf(c.gameObject) == GAME_BUTTON && ((ButtonBaseScript)c).buttonId == 110);
                    h.Do("call GamesScene.ButtonMenuClick");
                    h.Do("call PanelHomeMenu.ButtonMissionClick");
                    // RunUntilShown returns the screen it matched, so the jackpot line is checked
                    // against that same snapshot.
                    string events = h.RunUntilShown("PanelServerMessage(Clone)/LabelDlgTitle: Sự kiện");
                    Assert.Contains("Hũ đang có 10.000.000 Koin", events);
                    h.Do("call GamesScene.ButtonMenuClick");
                    h.Do("call PanelHomeMenu.ButtonNotifyClick");
                    h.RunUntilScene("SceneNotify");
                }
                finally
                {
                    Lobby.DisabledGames.Remove("xito");
                }
            }
        }

        [Fact]
        public void J11_CreateAPasswordTable_JoinIt_GoToItByNumber_QuickPlay()
        {
            using (Harness h = new Harness())
            {
                h.LogIn("lan", 50000);
                // Opens the first sub-game of group 2, the Tiến lên miền Nam table list.
                OpenGame(h, 2, 0);
                h.RunUntilScene("SceneTables");
                h.Do("call TablesScene.ButtonCreateTableClick");
                h.Do("call PanelCreateTable.ButtonTruClick");
                h.Do("type \"UI Root/PanelCreateTable(Clone)/Content/TextPassword\" abc");
                h.Do("type \"UI Root/PanelCreateTable(Clone)/mGoTextName\" Ban Lan");
                h.Do("call PanelCreateTable.ButtonCreateClick");
                h.RunUntilScene("SceneGame4");
                h.RunUntilShown("LabelTableInfo: Tiến lên miền Nam. Bàn:Ban Lan - Cược:1.000");
                // The stand-in player's join comes after the table's; leaving before it is shown
                // would leave it to the table list, which takes it for a join of its own.
                h.RunUntilShown("LabelName: bot1");
                // Waiting for bot1 before leaving, as the note above explains, is what lets the
                // listing settle at 0/4.
                InGameMenu(h, "ButtonBackClick");
                h.RunUntilScene("SceneTables");
                h.RunUntilShown("ListTable/CellTable1/LabelPlayer: 0/4");

                // The table was created with password "abc", so entering "xyz" must bring up the
                // wrong-password message box.
                h.Do("call TablesScene.CellTableClick \"UI Root/ListTable/CellTable1\"");
                Assert.Contains("PanelPassword(Clone)/Content/LabelDlgTitle: Nhập mật khẩu", h.Show());
                h.Do("type \"UI Root/PanelPassword(Clone)/Content/TextPwd\" xyz");
                h.Do("call PanelPassword.ButtonDoneClick");
                h.RunUntilShown("PanelMsgBox(Clone)/mLblContent: Mật khẩu bàn không đúng");
                h.Do("call MsgBoxScript.CloseMessageBox");

                h.Do("call TablesScene.ButtonGoTableClick");
                h.Do("call PanelGoTable.ButtonGoToClick");
                // Tapping Go with an empty table number only shows a toast and stays on the table
                // list.
                Assert.Contains("LabelMessage: Hãy nhập số bàn", h.Show());
                h.Do("type \"UI Root/PanelGoTable(Clone)/Content/TextTblId\" 1");
                h.Do("type \"UI Root/PanelGoTable(Clone)/Content/TextPwd\" abc");
                h.Do("call PanelGoTable.ButtonGoToClick");
                h.RunUntilScene("SceneGame4");
                h.RunUntilShown("Bàn:Ban Lan");
                h.RunUntilShown("LabelName: bot1");
                InGameMenu(h, "ButtonBackClick");
                h.RunUntilScene("SceneTables");

                h.Do("call TablesScene.ButtonQuickPlayClick");
                h.RunUntilScene("SceneGame4");
                // Quick play is expected to seat the user at a second table with a stake of 100,
                // not at the password table.
                h.RunUntilShown("Bàn:Bàn 2 - Cược:100");
            }
        }

        [Fact]
        public void J12_AtATable_TheOthersSeeInviteChatHostMenuAndLeaving_HistorySafeBoxReceivedKoin()
        {
            using (Harness h = new Harness())
            {
                Account lan = h.LogIn("lan", 100000);
                Account bob = h.AddAccount("bob", "secret1", 70000);
                // bob is a bare protocol connection; the using block closes it before the Harness
                // shuts the server down.
                using (RawClient peer = new RawClient(h.Server, "bob", "secret1"))
                {
                    OpenGame(h, 2, 0);
                    h.RunUntilScene("SceneTables");
                    h.Do("call TablesScene.ButtonQuickPlayClick");
                    h.RunUntilScene("SceneGame4");
                    h.RunUntilShown("Avatar0/LabelName: bot1");
                    // Single throws unless the server has exactly one table at this point, so the
                    // quick play must not have created a second one.
                    Table table = Tables.All(h.Server).Single();

                    h.Do("call GameScriptFactory.ButtonInviteClick");
                    h.RunUntilShown(CELL + "/LabelTitle: bob - Koin: 70.000");
                    h.Do("call ButtonBaseScript.ButtonClick \"" + CELL + "\"");
                    // The join request the peer sends holds one empty string and the longs 0 and
                    // the table id.
                    CommonVectorValue join = new CommonVectorValue();
                    join.lstStringValue.Add(string.Empty);
                    join.lstIntValue.AddRange(new long[] { 0, table.Id });
                    peer.Send(51, join);
                    h.RunUntilShown("LabelName: bob");

                    h.Do("call GameScriptFactory.ButtonChatClick");
                    EngineHost.Step();
                    h.Do("type \"UI Root/PanelChat(Clone)/TextChat\" xin chao");
                    h.Do("call PanelChat.ButtonSendClick");
                    // The user's chat line reaches the peer as message 50 with the sender's name
                    // first and the text second.
                    Assert.Equal(new[] { "lan", "xin chao" }, peer.Wait<CommonVectorValue>(50).lstStringValue);
                    peer.Send(50, new CommonString { value = "chao lan" });
                    h.RunUntilShown("PopupChat(Clone)/Label: chao lan");

                    HostMenu(h, "ButtonChangeBlindClick");
                    h.Do("call PanelKoinSlider.ButtonOkClick");
                    h.RunUntilShown("LabelMessage: Bàn thay đổi mức cược mới : " + table.Blind);
                    // The host's blind change is checked twice: in the client's toast and in
                    // message 70, which the peer receives.
                    Assert.Equal(table.Blind, peer.Wait<CommonVectorValue>(70).lstIntValue[0]);

                    HostMenu(h, "ButtonKickClick");
                    // The first row of the kick list is bot1; the peer must be told of the kick by
                    // message 52, with that name first.
                    h.Do("call ButtonBaseScript.ButtonClick \"" + CELL + "[0]\"");
                    h.RunUntilShown("LabelMessage: bot1 đã bị kick");
                    Assert.Equal("bot1", peer.Wait<CommonVectorValue>(52).lstStringValue[0]);

                    HostMenu(h, "ButtonPasswordClick");
                    h.Do("type \"UI Root/PanelPassword(Clone)/Content/TextPwd\" 1234");
                    h.Do("call PanelPassword.ButtonDoneClick");
                    h.RunUntilShown("LabelMessage: Đã đặt mật khẩu cho bàn");
                    HostMenu(h, "ButtonNumPlayerClick");
                    // The second row of the player-count list is expected to set the table to 3
                    // players.
                    h.Do("call ButtonBaseScript.ButtonClick \"" + CELL + "[1]\"");
                    h.RunUntilShown("LabelMessage: Bàn đổi thành 3 người chơi");
                    HostMenu(h, "ButtonQuickPlayClick");
                    h.RunUntilShown("thời gian chờ mỗi lượt là 8 giây");

                    // The test thread changes the server's tables, player data and transfers
                    // directly, so it takes the Server object's lock while it does.
                    lock (h.Server)
                    {
                        table.AddHistory(table.SeatOf("lan"), 2500, "Thắng");
                        GameServer.Player.Of(lan).Box = 30000;
                        GameServer.Player.Of(lan).SecondPassword = "sPass654321";
                        Social.State st = Social.Of(h.Server);
                        st.Transfers.Add(new Social.Transfer { Id = st.NextId++, From = bob, To = lan, Koin = 5000, Time = DateTime.Now });
                    }
                    InGameMenu(h, "ButtonLogClick");
                    h.RunUntilShown("CellHistoryGame(Clone)/LabelContent: Thắng");
                    InGameMenu(h, "ButtonRutKoinClick");
                    h.RunUntil(() => EngineHost.Components("PanelRutKoinKet").Any());
                    EngineHost.Step();
                    h.Do("call PanelRutKoinKet.ValueSliderChanged");
                    h.Do("call PanelRutKoinKet.ButtonCongClick");
                    // The slider at its second stop: 1.000 up to 30.000 in steps of whole thousands.
                    h.Do("call PanelRutKoinKet.ValueSliderChanged");
                    h.Do("type \"UI Root/PanelRutKoin2(Clone)/Content/TextPwd1\" 654321");
                    h.Do("call PanelRutKoinKet.ButtonRutKoinClick");
                    // The withdrawal is done by the server, so the test waits until the balance
                    // rises above its starting 100000.
                    h.RunUntil(() => lan.Balance > 100000);
                    long withdrawn = lan.Balance - 100000;
                    // The slider handling above is expected to withdraw exactly 4000, which leaves
                    // 30000 - 4000 = 26000 in the box.
                    Assert.Equal(4000, withdrawn);
                    Assert.Equal(30000 - withdrawn, GameServer.Player.Of(lan).Box);
                    InGameMenu(h, "ButtonNhanKoinClick");
                    h.RunUntilShown("CellLogTransfer(Clone)/LabelName: bob");
                    h.Do("call CellLogTransfer.ButtonReceiveClick");
                    // The avatar should show 100000 + 5000 received from bob + 4000 withdrawn =
                    // 109000.
                    h.RunUntilShown("Avatar6/LabelKoin: " + RallatorUtil.FormatCurrency(105000 + withdrawn));

                    InGameMenu(h, "ButtonBackClick");
                    h.RunUntilScene("SceneTables");
                    // Once the user leaves, the peer gets message 52 naming lan and then bob, who
                    // takes over as host.
                    Assert.Equal(new[] { "lan", "bob" }, peer.Wait<CommonVectorValue>(52).lstStringValue.Take(2));

                    // Back in the lobby, bob (now the host) takes the password off. His invitation shows
                    // nothing on the help screen; in the lobby, yes seats lan at his table.
                    h.Do("call TablesScene.ButtonBackClick");
                    h.RunUntilScene("SceneGames");
                    peer.Send(73, new CommonString { value = string.Empty });
                    h.Do("call GamesScene.ButtonMenuClick");
                    h.Do("call PanelHomeMenu.ButtonHelpClick");
                    h.RunUntilScene("SceneHelp");
                    // An invitation sent while the user is on the help screen must show nothing
                    // and must not seat him.
                    peer.Send(67, new CommonString { value = "lan" });
                    peer.Send(87, new CommonInt());
                    // Sending 87 and waiting for its reply gives a round trip to the server after
                    // the invitation, before the screen is checked.
                    peer.Wait<CommonVectorValue>(87);
                    h.Do("wait 1");
                    Assert.DoesNotContain("mời bạn chơi", h.Show());
                    // A TableId of 0 on the session means lan sits at no table.
                    Assert.Equal(0, h.Server.SessionOf(lan).TableId);
                    h.Do("call HelpScene.ButtonBackClick");
                    h.RunUntilScene("SceneGames");
                    // The same invitation sent while the user is in the lobby brings up a confirm
                    // box, and accepting it seats lan at table.Id.
                    peer.Send(67, new CommonString { value = "lan" });
                    h.RunUntilShown("LabelContent: bob mời bạn chơi Tiến lên miền Nam, " + table.Name);
                    h.Do("call ConfirmBoxScript.ButtonYesClick");
                    h.RunUntilScene("SceneGame4");
                    h.RunUntilShown("LabelName: bob");
                    Assert.Equal(table.Id, h.Server.SessionOf(lan).TableId);
                }
            }
        }

        [Fact]
        public void J13_JackpotStatusAndItsWinners()
        {
            using (Harness h = new Harness())
            {
                // One jackpot win by "may" is recorded before the login, so the panel should
                // report one win and list may.
                Lobby.WinJackpot(h.Server, "tienlenmn", h.AddAccount("may", "secret1", 0));
                h.LogIn("lan", 50000);
                OpenGame(h, 2, 0);
                h.RunUntilScene("SceneTables");
                h.Do("call TablesScene.ButtonQuickPlayClick");
                h.RunUntilScene("SceneGame4");
                h.RunUntilShown("ButtonJackpot/mLblKoin: 10.000.000");
                h.Do("call ButtonJackpot.ButtonJackpotClick");
                Assert.Contains("PanelJackpot(Clone)/mLblNote: 1 lần nổ hũ", h.Show());
                h.Do("call PanelJackpot.ButtonLogClick");
                h.RunUntilShown("CellJackpotWinner(Clone)/mLblName: may");
            }
        }

        [Fact]
        public void J31_PokerTutorialEndsAtARealTable()
        {
            using (Harness h = new Harness())
            {
                h.LogIn("lan", 50000);
                OpenGame(h, 110);
                h.RunUntilScene("ScenePokerTables");
                h.Do("call TablesPokerScene.ButtonTutorialClick");
                h.RunUntilScene("SceneGamePokerHelp");
                h.RunUntilShown("TxtHelp: Chào mừng bạn!");
                // Taps Next up to 20 times, waiting 6 seconds of game time after each, and stops
                // as soon as the tutorial scene has been left.
                for (int step = 0; step < 20 && EngineHost.ActiveSceneName == "SceneGamePokerHelp"; step++)
                {
                    h.Do("call GambPokerHelp.ButtonNextClick");
                    h.Do("wait 6");
                }
                // The tutorial must end in the real Xito game scene and not stay in the help scene
                // after the 20 taps.
                Assert.Equal("SceneGameXito", EngineHost.ActiveSceneName);
                h.RunUntilShown("goMyAVatar/LabelName: lan");
            }
        }
    }
}
