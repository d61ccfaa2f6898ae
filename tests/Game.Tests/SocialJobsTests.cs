/*
 * xUnit tests that drive the client through the harness against the in-process game server for the
 * friend, mail, table, notice, top list, leaderboard and koin transfer jobs, then check both the
 * screen text and the server's state. Each test builds its own Harness and accounts, so no state
 * carries from one test to the next. When a second account has to act, RawClient logs it in over
 * TCP and sends protobuf frames by service id. A background thread reads that socket into a queue,
 * and Wait takes from the queue. Test steps follow the screen: each tap comes after a
 * RunUntilShown or ToScene has confirmed the view it needs.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using ProtoBuf.Meta;
using rallator.proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A second player's connection to the game server stand-in, speaking its frames by hand: what
    /// the other account of a two-player job does.
    /// </summary>
    sealed class RawClient : IDisposable
    {
        /// <summary>
        /// Owned by this object. Dispose closes it, and the blocked read in Read then fails, which
        /// ends the reader thread.
        /// </summary>
        readonly TcpClient mClient = new TcpClient();
        /// <summary>
        /// Filled by the reader thread with one (service id, body) pair per frame, in arrival
        /// order, and drained only by Wait; it has no bound.
        /// </summary>
        readonly BlockingCollection<Tuple<int, byte[]>> mFrames = new BlockingCollection<Tuple<int, byte[]>>();

        /// <summary>
        /// Login is two round trips on service 1: an empty request returns a seed, then the name
        /// and the seeded password return the account. The constructor fails the test if the second
        /// reply names another user.
        /// </summary>
        public RawClient(Server server, string name, string password)
        {
            mClient.Connect("127.0.0.1", server.Port);
            // The reader runs before the first Send so that replies queue up for Wait. As a
            // background thread it does not keep the test process alive.
            Thread read = new Thread(Read);
            read.IsBackground = true;
            read.Start();
            Send(1, new CommonVectorValue());
            int seed = Wait<LoginResponse>(1).seedCode;
            CommonVectorValue auth = new CommonVectorValue();
            // The password is sent only after EncryptNew has combined it with the seed from the
            // first reply.
            auth.lstStringValue.AddRange(new[] { name, RallatorUtil.EncryptNew(password, seed) });
            Send(1, auth);
            Assert.Equal(name, Wait<LoginResponse>(1).username);
        }

        /// <summary>
        /// Each frame is a 10-byte header and a body. Bytes 2-5 hold the service id and bytes 6-9
        /// the body length, both big-endian; bytes 0,0,1,4 in 6-9 give a 260-byte body. The loop
        /// ends quietly when the socket closes or the stream ends, and any frame still unread is
        /// dropped.
        /// </summary>
        void Read()
        {
            NetworkStream stream = mClient.GetStream();
            byte[] header = new byte[10];
            try
            {
                while (true)
                {
                    // ReadExactly blocks until all 10 bytes arrive and throws EndOfStreamException
                    // if the stream ends partway, which the catch below treats as the end.
                    stream.ReadExactly(header, 0, 10);
                    byte[] body = new byte[header[6] << 24 | header[7] << 16 | header[8] << 8 | header[9]];
                    stream.ReadExactly(body, 0, body.Length);
                    mFrames.Add(Tuple.Create(header[2] << 24 | header[3] << 16 | header[4] << 8 | header[5], body));
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is EndOfStreamException)
            {
            }
        }

        /// <summary>
        /// Builds the same frame layout that Read parses. The letters K and 2 go first, and the
        /// body is the message serialized with protobuf-net's default model.
        /// </summary>
        public void Send(int serviceId, object message)
        {
            MemoryStream body = new MemoryStream();
            RuntimeTypeModel.Default.Serialize(body, message);
            byte[] frame = new byte[10 + body.Length];
            frame[0] = (byte)'K';
            frame[1] = (byte)'2';
            for (int i = 0; i < 4; i++)
            {
                // The shifts put the most significant byte first: service 351 (0x15F) becomes
                // bytes 0,0,1,0x5F.
                frame[2 + i] = (byte)(serviceId >> (24 - 8 * i));
                frame[6 + i] = (byte)(body.Length >> (24 - 8 * i));
            }
            body.ToArray().CopyTo(frame, 10);
            mClient.GetStream().Write(frame, 0, frame.Length);
        }

        /// <summary>
        /// The next reply of that service, the others passed over.
        /// </summary>
        public T Wait<T>(int serviceId)
        {
            // Frames of other services are taken and thrown away, so a later Wait can never see
            // them. Each take waits at most 10 seconds, so a reply that never comes fails the test
            // instead of hanging it.
            Tuple<int, byte[]> f;
            do
                Assert.True(mFrames.TryTake(out f, 10000), "no reply " + serviceId);
            while (f.Item1 != serviceId);
            // The body is read as T; the caller has to pick the type that service replies with.
            return (T)RuntimeTypeModel.Default.Deserialize(new MemoryStream(f.Item2), null, typeof(T));
        }

        public void Dispose()
        {
            mClient.Close();
        }
    }

    /// <summary>
    /// The social jobs J38-J44, run as a new user runs them: from the start, against the game server
    /// stand-in, by the Player's taps and typing, read back from the screen; the other player is a
    /// raw connection or the server's state.
    /// </summary>
    public class SocialJobsTests
    {
        /// <summary>
        /// Dismisses the open message box and runs one frame, so the box has closed before the next
        /// tap.
        /// </summary>
        static void Close(Harness h)
        {
            h.Do("call MsgBoxScript.CloseMessageBox");
            EngineHost.Step();
        }

        // The scene is loaded and started.
        static void ToScene(Harness h, string scene)
        {
            // One Step after the scene loads lets the scene's start code run before the test calls
            // into it.
            h.RunUntilScene(scene);
            EngineHost.Step();
        }

        // Alice's game shows bob, and the server seats both at one table.
        static void AtBobsTable(Harness h)
        {
            h.RunUntilScene("SceneGame4");
            h.RunUntilShown("LabelName: bob");
            // The screen alone does not prove a seat, so the server's table ids of both sessions
            // must match as well.
            Assert.Equal(h.Server.SessionOf(h.Server.Accounts["bob"]).TableId, h.Server.SessionOf(h.Server.Accounts["alice"]).TableId);
        }

        static void OpenFriends(Harness h)
        {
            h.Do("call GamesScene.ButtonFriendClick");
            ToScene(h, "SceneFriend");
        }

        /// <summary>
        /// Bob sends service 15 with alice's name and service 351 with a game code, and waits for
        /// the reply on service 51 so he is seated before alice opens her friends.
        /// </summary>
        [Fact]
        public void J38_AcceptedFriendIsListedOnlineAndPlayedWith()
        {
            using (Harness h = new Harness())
            {
                h.AddAccount("bob", "secret2", 80000);
                h.LogIn("alice", 50000);
                using (RawClient bob = new RawClient(h.Server, "bob", "secret2"))
                {
                    bob.Send(15, new CommonString { value = "alice" });
                    bob.Send(351, new CommonString { value = "bacay" });
                    bob.Wait<JoinTableResponse>(51);

                    // The request form of the device accepts; the new friend is listed.
                    OpenFriends(h);
                    string shown = h.RunUntilShown("PanelFriend/LabelPlaying: Đang chơi Ba cây");
                    Assert.Contains("PanelFriend/LabelScreenName: bob", shown);
                    Assert.Contains("PanelFriend/LabelOnlineStt: Online", shown);
                    // Koin is shown with dots between thousands: 80000 reads 80.000.
                    Assert.Contains("CellFriend1(Clone)/LabelKoin: 80.000", shown);
                    Assert.True(Social.AreFriends(h.Server, h.Server.Accounts["alice"], h.Server.Accounts["bob"]));

                    // Sending with the ID field empty only shows a prompt; the panel is closed
                    // again before playing together.
                    h.Do("call FriendScene.ButtonAddFriendClick");
                    h.Do("call PanelAddFriendId.ButtonSendClick");
                    Assert.Contains("LabelMessage: Điền ID bạn bè!", h.Show());
                    h.Do("call PanelAddFriendId.ButtonCloseClick");

                    h.Do("call FriendScene.ButtonPlayTogether");
                    AtBobsTable(h);
                }
            }
        }

        /// <summary>
        /// The raw connection is disposed before alice opens her mail, so the mail must come from
        /// the server's store and not from a live session.
        /// </summary>
        [Fact]
        public void J39_MessageReadRepliedDeletedAndRewardClaimed()
        {
            using (Harness h = new Harness())
            {
                h.AddAccount("bob", "secret2", 0);
                Account alice = h.LogIn("alice", 50000);
                using (RawClient bob = new RawClient(h.Server, "bob", "secret2"))
                {
                    CommonVectorValue msg = new CommonVectorValue();
                    msg.lstStringValue.AddRange(new[] { "Choi bai khong?", "alice", "Chao alice" });
                    // Service 11 takes the three strings asserted later: content, recipient and
                    // title.
                    bob.Send(11, msg);
                    bob.Wait<CommonString>(11);
                }
                OpenFriends(h);
                h.Do("call ButtonToggle.ButtonClick \"UI Root/AnchorCenter/ButtonMessage\"");
                // The list also holds a welcome gift, which becomes the first cell once bob's mail
                // is deleted.
                string shown = h.RunUntilShown("CellMessage(Clone)/LabelTitle: Quà chào mừng");
                Assert.Contains("CellMessage(Clone)/LabelSender: bob", shown);

                const string cell = "\"UI Root/ScrollViewMessage/CellMessage(Clone)[{0}]\"";
                h.Do("call ButtonBaseScript.ButtonClick " + string.Format(cell, 0));
                Assert.Contains("PanelReadMessage(Clone)/Content/LabelContent: Choi bai khong?", h.Show());
                h.Do("call PanelReadMessage.ButtonReplyClick");
                h.Do("type \"UI Root/PanelSendMessage(Clone)/Content/TextTitle\" Tra");
                h.Do("type \"UI Root/PanelSendMessage(Clone)/Content/TextContent\" Choi chu!");
                h.Do("call PanelSendMessage.ButtonSendClick");
                Assert.Contains("LabelMessage: Tiêu đề và nội dung phải dài hơn 5 kí tự", h.Show());
                h.Do("type \"UI Root/PanelSendMessage(Clone)/Content/TextTitle\" Tra loi bob");
                h.Do("call PanelSendMessage.ButtonSendClick");
                h.RunUntilShown("LabelMessage: Đã gửi tin nhắn tới bob");
                Assert.Contains(Social.Of(h.Server).Mails, m => m.To.UserName == "bob" && m.Title == "Tra loi bob");

                h.Do("call PanelReadMessage.ButtonDeleteMsgClick");
                // Both the screen and the server's mail store have to drop the deleted mail before
                // the gift is opened.
                h.RunUntil(() => !h.Show().Contains("LabelSender: bob"));
                h.RunUntil(() => !Social.Of(h.Server).Mails.Any(m => m.To == alice && m.From == "bob"));

                h.Do("call ButtonBaseScript.ButtonClick " + string.Format(cell, 0));
                Assert.Contains("PanelReadMessage(Clone)/LabelKoinBonus: 10.000", h.Show());
                h.Do("call PanelReadMessage.ButtonReceiveReward");
                h.RunUntilShown("mLblContent: Bạn đã nhận 10.000 Koin");
                // The gift's 10000 added to the starting 50000 gives 60000.
                Assert.Equal(60000, alice.Balance);
            }
        }

        [Fact]
        public void J40_AnotherPlayerAtTheTableIsBefriendedReportedAndKicked()
        {
            using (Harness h = new Harness())
            {
                h.AddAccount("bob", "secret2", 60000);
                h.LogIn("alice", 50000);
                h.Do("call ButtonBaseScript.ButtonClick \"UI Root/Scroll View/ButtonGame(Clone)[10]\"");
                ToScene(h, "SceneTables");
                h.Do("call TablesScene.ButtonQuickPlayClick");
                h.RunUntilScene("SceneGame4");
                using (RawClient bob = new RawClient(h.Server, "bob", "secret2"))
                {
                    // Service 51 takes an empty string and the ints 0 and alice's table id, which
                    // seats bob at her table; he shows as Avatar9.
                    CommonVectorValue join = new CommonVectorValue();
                    join.lstStringValue.Add(string.Empty);
                    join.lstIntValue.AddRange(new long[] { 0, h.Server.SessionOf(h.Server.Accounts["alice"]).TableId });
                    bob.Send(51, join);
                    h.RunUntilShown("Avatar9/LabelName: bob");

                    h.Do("call AvatarScript.ButtonAvatarClick \"UI Root/Avatar9\"");
                    Assert.Contains("PanelPlayerInfo(Clone)/Content/LabelName: bob", h.Show());
                    h.Do("call PanelPlayerInfo.ButtonMakeFriendClick");
                    h.RunUntilShown("mLblContent: Đã gửi lời mời kết bạn tới bob");
                    Close(h);

                    h.Do("call AvatarScript.ButtonAvatarClick \"UI Root/Avatar9\"");
                    h.Do("call PanelPlayerInfo.ButtonReportClick");
                    h.Do("call PanelReport.ButtonReportClick");
                    Assert.Contains("LabelMessage: Bạn hãy chọn lý do tố cáo", h.Show());
                    h.Do("call UIToggle.OnClick \"UI Root/PanelReport(Clone)/mToggleDirtyTalk\"");
                    h.Do("call PanelReport.ButtonReportClick");
                    h.RunUntilShown("mLblContent: Đã gửi tố cáo người chơi bob");
                    // Only one report may exist, and its text must match the one asserted.
                    Assert.Contains("alice -> bob (3)", Social.Of(h.Server).Reports.Single());

                    h.Do("call AvatarScript.ButtonAvatarClick \"UI Root/Avatar9\"");
                    h.Do("call PanelPlayerInfo.ButtonKickClick");
                    h.RunUntilShown("LabelMessage: bob đã bị kick");
                    // A kicked player's session keeps table id 0.
                    Assert.Equal(0, h.Server.SessionOf(h.Server.Accounts["bob"]).TableId);

                    // Bob plays on at a table; alice joins it from his info panel in the top list.
                    h.Do("call GameScriptFactory.ButtonBackClick");
                    h.Do("call PanelInGameMenu.ButtonHomeClick");
                    ToScene(h, "SceneGames");
                    // Bob quick plays another game, and the test waits for the server to seat him,
                    // so that let-play on his info has a table to send alice to.
                    bob.Send(351, new CommonString { value = "tienlenmn" });
                    h.RunUntil(() => h.Server.SessionOf(h.Server.Accounts["bob"]).TableId > 0);
                    h.Do("call ButtonBaseScript.ButtonClick \"UI Root/Scroll View/ButtonGame(Clone)[17]\"");
                    ToScene(h, "SceneTopRich");
                    h.RunUntilShown("CellPlayerTopRich(Clone)/LabelName: bob");
                    // Cell 0 is the top entry, which is bob, since he is the richer account.
                    h.Do("call ButtonBaseScript.ButtonClick \"UI Root/Scroll View/CellPlayerTopRich(Clone)[0]\"");
                    h.Do("call PanelPlayerInfo.ButtonLetPlayClick");
                    AtBobsTable(h);
                }
            }
        }

        [Fact]
        public void J41_NotificationsAndAForumEntry()
        {
            using (Harness h = new Harness())
            {
                h.LogIn("alice", 5000);
                // Notice titles and forum entries come from Social's fixed lists, so the expected
                // text is read from those lists rather than written out.
                h.RunUntilShown("PanelServerMessage(Clone)/Scroll View/CellServerMessage(Clone)/LabelTitle: " + Social.Notices[0]);

                h.Do("call GamesScene.ButtonMenuClick");
                h.Do("call PanelHomeMenu.ButtonNotifyClick");
                ToScene(h, "SceneNotify");
                const string cell = "\"UI Root/AnchorCenter/Scroll View/CellNotify(Clone)[{0}]\"";
                h.RunUntilShown("CellNotify(Clone)/LabelTitle: " + Social.Forum[0]);
                h.Do("call ButtonBaseScript.ButtonClick " + string.Format(cell, 0));
                Assert.Contains("LabelContent: " + Social.Notices[1], h.Show());
                // The Do output for the second cell must contain an OpenURL line with the forum
                // link.
                Assert.Contains("OpenURL: " + Social.Forum[1], h.Do("call ButtonBaseScript.ButtonClick " + string.Format(cell, 1)));
                // The rate button opens the store page that the rate mission gives.
                h.RunUntil(() => ((System.Collections.IList)typeof(NotifyScene).GetField("missions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(EngineHost.Components("NotifyScene").First())).Count > 0);
                // The tap waits until NotifyScene's private missions list has filled, read by
                // reflection, because the rate link comes from a mission.
                h.Do("call NotifyScene.ButtonRateClick");
                // The OpenURL line shows up in the output of a two-second wait after the tap.
                Assert.Contains("OpenURL: market://details?id=" + BemConstants.PACKAGE_NAME, h.Do("wait 2"));
            }
        }

        [Fact]
        public void J42_TopListsOfRichVipAndAGame()
        {
            using (Harness h = new Harness())
            {
                Account bob = h.AddAccount("bob", "secret2", 800000);
                bob.Vip = 3;
                // A table the server never ran is added with a single history row, bob +900 at bầu
                // cua, to fill the per-game top list.
                Table t = new Table { Server = h.Server, Id = 99, GameCode = "baucua" };
                t.History.Add(new History { User = "bob", Change = 900 });
                Tables.All(h.Server).Add(t);
                h.LogIn("alice", 5000);

                const string game = "\"UI Root/Scroll View/ButtonGame(Clone)[{0}]\"";
                h.Do("call ButtonBaseScript.ButtonClick " + string.Format(game, 17));
                ToScene(h, "SceneTopRich");
                string shown = h.RunUntilShown("CellPlayerTopRich(Clone)/LabelName: alice");
                // Bob's 800000 against alice's 5000, and his Vip 3 on the next list, must put his
                // row above hers.
                Assert.True(shown.IndexOf("LabelName: bob") < shown.IndexOf("LabelName: alice"));
                h.Do("call PlayerTopRickInfo.ButtonMakeFriendClick");
                h.RunUntilShown("mLblContent: Đã gửi lời mời kết bạn tới bob");
                h.Do("call ButtonBaseScript.ButtonClick \"UI Root/Scroll View/CellPlayerTopRich(Clone)[0]\"");
                Assert.Contains("PanelPlayerInfo(Clone)/Content/LabelKoin: 800.000", h.Show());

                h.Do("call TopRichScene.ButtonBackClick");
                ToScene(h, "SceneGames");
                h.Do("call ButtonBaseScript.ButtonClick " + string.Format(game, 18));
                ToScene(h, "SceneTopVip");
                shown = h.RunUntilShown("CellPlayerTopVip(Clone)/LabelName: alice");
                Assert.True(shown.IndexOf("LabelName: bob") < shown.IndexOf("LabelName: alice"));

                h.Do("call TopVipScene.ButtonBackClick");
                ToScene(h, "SceneGames");
                h.Do("call ButtonBaseScript.ButtonClick " + string.Format(game, 16));
                ToScene(h, "SceneTopLevel");
                // Bob's one win at bầu cua, the first tab.
                h.RunUntilShown("CellPlayerTopLevel(Clone)/LabelStt: 1");
                // A tab tapped straight after the list loads hits the five-second wait between
                // actions.
                h.Do("call ButtonToggle.ButtonClick \"UI Root/ScrollViewGame/ButtonToggle(Clone)[7]\"");
                Assert.Contains("LabelMessage: Chờ 5s để thao tác lại!", h.Show());
            }
        }

        [Fact]
        public void J43_LeaderboardOfTodayTheWeekAndYesterday()
        {
            using (Harness h = new Harness())
            {
                Account bob = h.AddAccount("bob", "secret2", 70000);
                h.LogIn("alice", 5000);
                h.Do("call GamesScene.OpenBxhNew");
                h.RunUntilShown("CellPlayerTopNew(Clone)/LabelName: bob");

                // The server's balance is raised directly, and the reopened list must show that
                // 25000 as bob's win for today.
                bob.Balance += 25000;
                h.Do("call GamesScene.OpenBxhNew");
                string shown = h.RunUntilShown("CellPlayerTopNew(Clone)/KoinWin: 25.000");
                Assert.Contains("CellPlayerTopNew(Clone)/KoinPrize: 100.000", shown);
                h.Do("call PanelTopNew.OnTabShowWeek");
                shown = h.Show();
                Assert.Contains("CellPlayerTopNew(Clone)/KoinWin: 25.000", shown);
                Assert.Contains("CellPlayerTopNew(Clone)/KoinPrize: 500.000", shown);
                h.Do("call PanelTopNew.OnTabShowYesterday");
                shown = h.Show();
                // Yesterday's tab must not include today's win, though it still shows a 100.000
                // prize.
                Assert.DoesNotContain("KoinWin: 25.000", shown);
                Assert.Contains("CellPlayerTopNew(Clone)/KoinPrize: 100.000", shown);
            }
        }

        [Fact]
        public void J44_KoinSentWithTheSecondPasswordAndReceived()
        {
            using (Harness h = new Harness())
            {
                Account bob = h.AddAccount("bob", "secret2", 60000);
                Account alice = h.LogIn("alice", 50000);
                h.Do("call GamesScene.ButtonTransferKoin");
                ToScene(h, "SceneKoinTransfer");
                // The button label shows no second password is set yet, so one is set with
                // matching entries before any send.
                h.RunUntilShown("mLblBtnChangePwd: Đặt MK cấp 2");
                h.Do("call TransferKoinScene.ButtonChange2ndPwdClick");
                h.Do("type \"UI Root/PanelDatMKKet(Clone)/Content/TextPwd1\" box123");
                h.Do("type \"UI Root/PanelDatMKKet(Clone)/Content/TextPwd2\" box123");
                h.Do("call PanelSetPwdKet.ButtonSetPwdKetClick");

                h.Do("type \"UI Root/mInputKoin\" 20000");
                h.Do("type \"UI Root/mInput2ndPwd\" box123");
                h.Do("call TransferKoinScene.ButtonTransferClick");
                // A send with no recipient is refused with a prompt, and the balance stays at
                // 50000.
                Assert.Contains("LabelMessage: Hãy nhập người nhận", h.Show());
                h.Do("type \"UI Root/mInputPlayerId\" bob");
                h.Do("call TransferKoinScene.ButtonTransferClick");
                h.RunUntilShown("mLblContent: Đã chuyển 20.000 Koin tới bob");
                // 50000 minus the 20000 sent leaves 30000.
                Assert.Equal(30000, alice.Balance);
                Close(h);
                // The amount field is empty after a send; a second click sends nothing.
                h.Do("call TransferKoinScene.ButtonTransferClick");
                // The amount field was cleared by the first send, so the empty amount is refused.
                Assert.Contains("LabelMessage: Số Koin không hợp lệ", h.Show());
                h.Do("call TabTopupScript.ButtonClick \"UI Root/mGoTabSend\"");
                h.RunUntilShown("CellLogTransfer(Clone)/LabelContent: ");
                Assert.Contains("CellLogTransfer(Clone)/LabelName: bob", h.Show());

                // bob sends koin back, from his own connection.
                using (RawClient raw = new RawClient(h.Server, "bob", "secret2"))
                {
                    // Bob sets his own second password on service 3513 and uses it on service
                    // 3515. The send takes amount 15000 and the strings: recipient, empty,
                    // password. It is acknowledged on service 25.
                    CommonVectorValue set = new CommonVectorValue();
                    set.lstStringValue.Add("sPassxyz789");
                    raw.Send(3513, set);
                    CommonVectorValue send = new CommonVectorValue();
                    send.lstIntValue.Add(15000);
                    send.lstStringValue.AddRange(new[] { "alice", string.Empty, "sPassxyz789" });
                    raw.Send(3515, send);
                    raw.Wait<CommonInt>(25);
                }
                h.Do("call TabTopupScript.ButtonClick \"UI Root/mGoTabReceive\"");
                h.RunUntilShown("CellLogTransfer(Clone)/LabelKoin: 15.000");
                h.Do("call CellLogTransfer.ButtonReceiveClick \"UI Root/mGoScrollView/CellLogTransfer(Clone)\"");
                h.RunUntilShown("mLblContent: Bạn đã nhận 15.000 Koin từ bob");
                Assert.Equal(45000, alice.Balance);
                // Both end at 45000. Alice has 30000 plus the 15000 she claims, and bob has 60000
                // minus 15000, so alice's 20000 has not yet reached his balance.
                Assert.Equal(45000, bob.Balance);

                h.Do("call TransferKoinScene.ButtonBackClick");
                ToScene(h, "SceneGames");
                // The games scene's koin button must show the new 45000 once the user is back.
                h.RunUntilShown("Button Koin/Label: 45.000");
            }
        }
    }
}
