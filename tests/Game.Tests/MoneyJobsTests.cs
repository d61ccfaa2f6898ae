/*
 * Drives the client's money screens through the Harness the way a player would: missions, gift
 * codes, the shop, the old top-up panel, the lobby promotions and the lottery. Each test logs in a
 * fresh account and then checks two things: the text the screen shows through h.Show(), and the
 * Balance of the server-side Account. Tests that change a static server setting (Money.OnlineTime,
 * Lottery.Now) save it first and put it back in a finally block, so later tests see the usual
 * value. Close dismisses the message box that most steps raise before the next step runs.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The money and chance jobs J45-J50, run as a new user runs them: from the start, against the
    /// game server stand-in, by the Player's taps and typing, read back from the screen.
    /// </summary>
    public class MoneyJobsTests
    {
        /// <summary>
        /// Closes the message box on screen and runs one engine step, so the box is gone before the
        /// next command reads or taps the screen.
        /// </summary>
        static void Close(Harness h)
        {
            h.Do("call MsgBoxScript.CloseMessageBox");
            EngineHost.Step();
        }

        [Fact]
        public void J45_MissionsPayOnce()
        {
            using (Harness h = new Harness())
            {
                // bob has to exist before the referral mission, because alice types his name as
                // her referrer; his balance plays no part.
                h.AddAccount("bob", "secret1", 0);
                // The Account returned here is the server's own record, so its Balance at the end
                // shows what the server actually paid, not what the screen claims.
                Account a = h.LogIn("alice", 1000);
                h.Do("call GamesScene.ButtonFreeKoinClick");
                h.RunUntilScene("SceneFreeKoin");
                h.RunUntilShown("CellMission(Clone)/LabelMessage: Đánh giá trò chơi");

                // Path template for the mission list; {0} picks the nth CellMission clone, 0 being
                // the daily code mission and 1 the referral mission used below.
                const string cell = "\"UI Root/goScroll/CellMission(Clone)[{0}]\"";
                h.Do("call CellMission.ButtonDoClick " + string.Format(cell, 0));
                // The code is read off the screen rather than known in advance, so the test types
                // whatever the server handed out.
                string code = Regex.Match(h.Show(), "LabelCode: (\\d+)").Groups[1].Value;
                h.Do("type \"UI Root/PanelGetMission(Clone)/Content/TextInput\" " + code);
                h.Do("call PanelGetKoinDaily.ButtonDone");
                h.RunUntilShown("Hoàn thành nhiệm vụ hằng ngày. Bạn nhận được 2.000 Koin.");
                Close(h);

                h.Do("call CellMission.ButtonDoClick " + string.Format(cell, 1));
                h.Do("type \"UI Root/PanelCodePresent(Clone)/codeLbl\" bob");
                h.Do("call PanelCodePresent.agreeClick");
                h.RunUntilShown("Bạn đã nhập mã giới thiệu của bob. Bạn nhận được 5.000 Koin.");
                Close(h);

                // The first press comes before the online time has passed, so it only shows the
                // remaining time and pays nothing.
                h.Do("call FreeKoinScene.OnButton5PhutDoneClick");
                h.RunUntilShown("LabelOnlineDesc: Còn 5 phút nữa là nhận được thưởng.");
                // Money.OnlineTime is a static server setting shared by every test; it is saved
                // here and restored in finally even if the wait below fails.
                TimeSpan online = Money.OnlineTime;
                try
                {
                    // With a zero online time the condition is already met, so the second press
                    // collects the 1000 Koin reward and the button turns to its collected label.
                    Money.OnlineTime = TimeSpan.Zero;
                    h.Do("call FreeKoinScene.OnButton5PhutDoneClick");
                    h.RunUntilShown("BtnOnline5M/Label: Đã nhận");
                }
                finally
                {
                    Money.OnlineTime = online;
                }
                // 1000 starting balance + 2000 daily code + 5000 referral + 1000 online reward; a
                // mission paid twice would make the total larger and fail this check.
                Assert.Equal(1000 + 2000 + 5000 + 1000, a.Balance);
            }
        }

        [Fact]
        public void J46_AGiftCodePaysOnce()
        {
            using (Harness h = new Harness())
            {
                h.LogIn("alice", 1000);
                h.Do("call GamesScene.ButtonGitfCode");
                // With the field empty the warning is on screen straight away, so it is checked
                // without waiting on the server.
                h.Do("call PanelGiftCode.OnClickReceived");
                Assert.Contains("LabelMessage: Vui lòng nhập mã trước!", h.Show());

                h.Do("type \"UI Root/PanelGiftCode(Clone)/CodeGift\" TANTHU");
                h.Do("call PanelGiftCode.OnClickReceived");
                h.RunUntilShown("Nhận quà thành công: 10.000 Koin.");
                // 1000 + 10000 = 11000 Koin, shown with a dot as the thousands separator; waiting
                // for this label checks that the lobby balance was updated as well as the message.
                h.RunUntilShown("Button Koin/Label: 11.000");
                Close(h);
                // The field still holds TANTHU, so a second press sends the same code again, and
                // the server refuses it as already used.
                h.Do("call PanelGiftCode.OnClickReceived");
                h.RunUntilShown("Mã quà tặng TANTHU đã được sử dụng.");
                Close(h);
                h.Do("type \"UI Root/PanelGiftCode(Clone)/CodeGift\" SAIMA");
                h.Do("call PanelGiftCode.OnClickReceived");
                h.RunUntilShown("Mã quà tặng SAIMA không đúng.");
            }
        }

        [Fact]
        public void J47_ShopCardIsRefusedAndPurchaseIsUnpaid()
        {
            using (Harness h = new Harness())
            {
                Account a = h.LogIn("alice", 1000);
                // The lobby's banner, which buys its own pack after any product query, is closed.
                h.RunUntil(() => EngineHost.Components("PanelDailyQuest").Any());
                h.Do("call PanelDailyQuest.OnHide");
                h.Do("call GamesScene.ButtonKoinClick");
                // This label only shows once the shop panel has loaded its first-gift data, so the
                // tab and chest calls that follow act on a filled panel.
                h.RunUntilShown("PanelShopNew(Clone)/FirtsGifts/KoinReceived: 150.000 KOIN");
                h.Do("call PanelShopNew.OnShowPackDailyDeals");

                // Path prefix of the card top-up sub-panel, reused for the issuer buttons and for
                // both input fields.
                const string card = "UI Root/PanelShopNew(Clone)/PanelCardShopNew";
                // Buying the first daily-deal chest opens card payment, and card button [0] is the
                // issuer the confirm title later names as Viettel at the deal's 20.000 VND.
                h.Do("call ChestInfor.OnBtnBuy \"UI Root/PanelShopNew(Clone)/DailyDeals/LstChest0\"");
                h.Do("call ButtonCardShop.OnCallBack \"" + card + "/PanelMore/BtnGroup/ButtonCard(Clone)[0]\"");
                h.Do("call PanelNapCardShopNew.NAP");
                // With no serial, NAP is refused and the message is already on screen, without any
                // wait.
                Assert.Contains("LabelMessage: Vui lòng nhập Serial!", h.Show());
                h.Do("type \"" + card + "/Serial\" 10001234567");
                h.Do("type \"" + card + "/CardID\" 912345678901");
                h.Do("call PanelNapCardShopNew.NAP");
                Assert.Contains("panelConfirm/TitleValue: Viettel 20.000 VND", h.Show());
                h.Do("call PanelConfirm.ConfirmCard");
                h.RunUntilShown("Hệ thống kiểm tra thẻ đang bận, không nạp được thẻ.");
                Close(h);

                // Switches the card panel to its in-app options, where button [3] starts a store
                // purchase instead of a card.
                h.Do("call PanelNapCardShopNew.TapNextIAP");
                h.Do("call ButtonCardShop.OnCallBack \"" + card + "/PanelMore/BtnGroup/ButtonCard(Clone)[3]\"");
                // "wait 2.5" runs the engine for 2.5 seconds and returns its log, where the
                // purchase attempt appears as the product id followed by "not paid"; the telco
                // help panel opens after it.
                Assert.Contains("purchaseProduct: ixnevio.type9: not paid", h.Do("wait 2.5"));
                Assert.True(EngineHost.Components("HelpIAPTelco").Any());

                h.Do("call PanelShopNew.OnShowShopKoin");
                // Waiting for the last pack's price ensures the koin pack list is filled before
                // pack 0 is paid for.
                h.RunUntilShown("ShopKoin/LstPack5/Card: 500.000đ");
                Assert.Contains("purchaseProduct: ixnevio.type14: not paid", h.Do("call InforPackKoins.MakePayment \"UI Root/PanelShopNew(Clone)/ShopKoin/LstPack0\""));
                // None of the three attempts (refused card, unpaid store purchase, unpaid koin
                // pack) may change the server balance.
                Assert.Equal(1000, a.Balance);
            }
        }

        [Fact]
        public void J48_OldTopUpPanelShowsRatesAndTheRefusedCardInItsLog()
        {
            using (Harness h = new Harness())
            {
                h.LogIn("alice", 1000);
                // Nothing in the code opens this panel any more; the test opens it as its opener would,
                // once the payment methods asked for at login have come.
                h.RunUntil(() => BemContext.GetInstance().mPaymentInfo != null);
                // Instantiates the prefab under UI Root, as the panel's opener would; the wait
                // above makes sure the payment info it reads is already there.
                NGUITools.AddChild(GameObject.Find("UI Root"), (GameObject)Resources.Load("PanelTopUp"));
                // Tab template for the top-up panel: index 2 is the rates tab and index 4 the
                // top-up history, as the asserts after each click show.
                const string tab = "call ButtonToggle.ButtonClick \"UI Root/PanelTopUp(Clone)/mGoGroupTab/TabTopup(Clone)[{0}]\"";
                // Once the history tab's label shows, all the tabs are built, so the rates tab
                // label can be checked in the same read.
                string shown = h.RunUntilShown("TabTopup(Clone)/Label: Lịch sử nạp");
                Assert.Contains("TabTopup(Clone)/Label: Tỷ giá", shown);
                h.Do(string.Format(tab, 2));
                Assert.Contains("mLabelContent: " + Accounts.PaymentRates, h.Show());

                GameObject panel = NGUITools.AddChild(GameObject.Find("UI Root"), (GameObject)Resources.Load("PanelTheCao"));
                // Sets the issuer to VTT/Viettel; the code VTT is what the history line shows
                // later as "Thẻ VTT".
                EngineHost.Execute(() => panel.GetComponent<PanelTheCao>().SetIssuer("VTT", "Viettel"));
                h.Do("type \"UI Root/PanelTheCao(Clone)/Content/TextCode\" 912345678901");
                h.Do("call PanelTheCao.ButtonTopUpClick");
                // Only the code is typed, so the panel asks for both code and serial before
                // sending anything.
                Assert.Contains("LabelMessage: Hãy nhập mã thẻ và số serial", h.Show());
                h.Do("type \"UI Root/PanelTheCao(Clone)/Content/TextSerial\" 10001234567");
                h.Do("call PanelTheCao.ButtonTopUpClick");
                h.RunUntilShown("Hệ thống kiểm tra thẻ đang bận");
                Close(h);

                // The top-up panel is closed and made again so that it loads the history afresh;
                // the wait on htmlLognap ensures the refused card's record has reached the client
                // before the history tab is opened.
                h.Do("call PanelTopUp.ButtonCloseClick");
                EngineHost.Step();
                NGUITools.AddChild(GameObject.Find("UI Root"), (GameObject)Resources.Load("PanelTopUp"));
                h.RunUntil(() => BemContext.GetInstance().htmlLognap.Contains("seri 10001234567"));
                h.Do(string.Format(tab, 4));
                Assert.Contains("Thẻ VTT seri 10001234567: không thành công", h.Show());
            }
        }

        [Fact]
        public void J49_LobbyPromotionsOpenAndClose()
        {
            using (Harness h = new Harness())
            {
                h.LogIn("alice", 1000);
                // Path of the lobby's promotion banner; both promotions checked below live under
                // it.
                const string banner = "UI Root/PanelViewNAPNew";
                // These two waits confirm that the banner has loaded both the daily quest offer
                // and the daily IAP pack list.
                h.RunUntilShown(banner + "/PanelDailyQuest/KoinReceived: 150.000 KOIN");
                h.RunUntilShown(banner + "/panelDailyIAPDay/ListPackIAP1/Koin: 130.000 Koin");

                h.Do("call PanelDailyQuest.ShowIAP");
                h.Do("call PanelMoreIPA.OnClickVT");
                h.Do("type \"UI Root/PanelDailyQuestIAP(Clone)/Serial\" 20001234567");
                h.Do("type \"UI Root/PanelDailyQuestIAP(Clone)/IdCard\" 812345678901");
                // The card is entered through the daily quest's own IAP panel with Viettel chosen
                // by OnClickVT, and it is refused as busy, just like the shop's card.
                h.Do("call PanelDailyQuestIAP.OnClickNapThe");
                h.Do("call PanelConfirmCarDailyWeek.ConfirmCard");
                h.RunUntilShown("Hệ thống kiểm tra thẻ đang bận");
                Close(h);
                // Both the inner IAP panel and the daily quest have to be hidden before no
                // PanelDailyQuest is left on screen.
                h.Do("call PanelDailyQuestIAP.OnHide");
                h.Do("call PanelDailyQuest.OnHide");
                EngineHost.Step();
                Assert.DoesNotContain("PanelDailyQuest", h.Show());

                // The second pack in the daily list opens its reload panel showing the same
                // 130.000 promotion the banner listed.
                h.Do("call PackIapDay.OnClickPack \"" + banner + "/panelDailyIAPDay/ListPackIAP1\"");
                EngineHost.Step();
                Assert.Contains("PanelReloadCardIAPDay(Clone)/Koin: Nhận ngay khuyến mãi : 130.000", h.Show());
                h.Do("call PanelNapCardDay.OnHide");
                h.Do("call PanelDailyIAPDay.OnHide");
                EngineHost.Step();
                // With both of these panels hidden, nothing under the banner path is left on
                // screen.
                Assert.DoesNotContain(banner, h.Show());
            }
        }

        [Fact]
        public void J50_LotteryBetsResultsHistoryTopAndReward()
        {
            // Lottery.Now is read before the Harness is made, so the finally block can restore it
            // after the test has moved the clock a day ahead.
            Func<DateTime> now = Lottery.Now;
            using (Harness h = new Harness())
            {
                try
                {
                    Account a = h.LogIn("alice", 100000);
                    // The first game button in the lobby opens the lottery, as the scene wait
                    // below confirms.
                    h.Do("call ButtonBaseScript.ButtonClick \"UI Root/Scroll View/ButtonGame(Clone)[0]\"");
                    h.RunUntilScene("SceneGameLottery");
                    string today = DateTime.Today.ToString("dd/MM/yyyy");
                    h.RunUntilShown("mLblToday: " + today);
                    // The previous day already has a draw: the first row must be five digits, and
                    // row 8 four two-digit numbers joined by " - ".
                    h.Do("call LotteryScene.ButtonGoPrevClick");
                    string shown = h.RunUntilShown("mLblToday: " + DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"));
                    Assert.Matches("CellLotteryResult1/lblContent: \\d{5}\\n", shown);
                    Assert.Matches("CellLotteryResult8/lblContent: \\d\\d - \\d\\d - \\d\\d - \\d\\d\\n", shown);

                    // Type commands for the single-number input used by Lô, Đề and Ba càng, and
                    // for the Lô xiên number fields picked by index {0}.
                    const string input = "type \"UI Root/PanelBetLottery(Clone)/mGroupLoDeBacang/mInputNumber\" ";
                    const string xien = "type \"UI Root/PanelBetLottery(Clone)/mGroupLoXien/mListTextLoXien{0}\" {1}";
                    h.Do("call LotteryScene.ButtonGoNextClick");
                    h.RunUntilShown("mLblToday: " + today);
                    // Each bet gives its tab index, the number to type, and the text the success
                    // message must hold; an empty text marks a bet that must be refused, here "7",
                    // which is not two digits.
                    string[][] bets = { new[] { "1", "7", "" }, new[] { "1", "23", "Lô 23" }, new[] { "2", "79", "Đề 79" }, new[] { "4", "123", "Ba càng 123" }, new[] { "3", "", "Lô xiên 2 23, 45" } };
                    foreach (string[] bet in bets)
                    {
                        h.Do("call LotteryScene.ButtonBetClick");
                        EngineHost.Step();
                        h.Do("call PanelBetLottery.TabTypeOfLotteryClick " + bet[0]);
                        EngineHost.Step();
                        if (bet[0] == "3")
                        {
                            // The xiên tab takes its two numbers in fields 0 and 1 and is bet
                            // through its own button, not the single-number one.
                            h.Do("call LotteryLoXien.ButtonPlusClick");
                            h.Do(string.Format(xien, 0, "23"));
                            h.Do(string.Format(xien, 1, "45"));
                            h.Do("call LotteryLoXien.ButtonBetClick");
                        }
                        else
                        {
                            h.Do(input + bet[1]);
                            h.Do("call LotteryLoDeBacang.ButtonBetClick");
                        }
                        // A refused bet closes the panel without confirming, so it costs nothing
                        // and the loop goes on to the next bet.
                        if (bet[2] == "")
                        {
                            Assert.Contains("LabelMessage: Số đặt cược phải ở trong khoảng 00 đến 99", h.Show());
                            h.Do("call PanelBetLottery.ButtonCloseClick");
                            continue;
                        }
                        h.Do("call ConfirmBoxScript.ButtonYesClick");
                        // The xiên bet is charged 2.000 and each of the others 1.000.
                        h.RunUntilShown("Đặt cược thành công: " + bet[2] + (bet[0] == "3" ? ", 2.000" : ", 1.000") + " koin.");
                        Close(h);
                    }
                    // 100000 − 3 × 1000 − 2000 = 95000, since the refused bet is not charged.
                    Assert.Equal(95000, a.Balance);

                    h.Do("call LotteryScene.ButtonHistoryClick");
                    // Before the draw, the history already lists the bets, but their winnings
                    // still show as not known.
                    shown = h.RunUntilShown("CellHistoryLottery(Clone)/mLblContent: Lô 23");
                    Assert.Contains("mLblKoinWin: Chưa có kết quả", shown);
                    h.Do("call PanelHistoryLottery.ButtonCloseClick");

                    // The next day: today's draw is out; what the bets win follows from its numbers.
                    Lottery.Now = () => now().AddDays(1);
                    // After the clock moves, going next and then back loads the freshly drawn day;
                    // its next-day label being tomorrow confirms the right day is shown.
                    h.Do("call LotteryScene.ButtonGoNextClick");
                    h.RunUntilShown("mLblPrevDay: " + today);
                    h.Do("call LotteryScene.ButtonGoPrevClick");
                    shown = h.RunUntilShown("mLblNextDay: " + DateTime.Today.AddDays(1).ToString("dd/MM/yyyy"));
                    // Every result row is split on " - " into single numbers, 27 in all; the first
                    // row, and so drawn[0], is the special prize.
                    string[] drawn = Regex.Matches(shown, "lblContent: (.+)").SelectMany(m => m.Groups[1].Value.Split(" - ")).ToArray();
                    Assert.Equal(27, drawn.Length);
                    // Lô matches on the last two digits of each drawn number, so 12345 counts as
                    // 45.
                    int[] lo = drawn.Select(n => int.Parse(n.Substring(n.Length - 2))).ToArray();
                    int special = int.Parse(drawn[0]);
                    // Expected winnings: 3500 for each drawn 23, 70000 if the special ends in 79,
                    // 400000 if it ends in 123, and 20000 if both 23 and 45 were drawn. For
                    // example, two 23s, a 45 and a special of 45679 give 7000 + 70000 + 0 + 20000
                    // = 97000.
                    long win = 3500 * lo.Count(n => n == 23) + (special % 100 == 79 ? 70000 : 0) + (special % 1000 == 123 ? 400000 : 0)
                        + (lo.Contains(23) && lo.Contains(45) ? 20000 : 0);

                    h.Do("call LotteryScene.ButtonGetRewardClick");
                    shown = h.RunUntilShown("PanelMsgBox(Clone)/mLblContent: ");
                    // The reward box names the formatted amount, or says there is nothing to
                    // collect when win is 0.
                    Assert.Contains(win > 0 ? "Bạn nhận được " + RallatorUtil.FormatCurrency(win) + " koin" : "Bạn không có tiền thưởng", shown);
                    Assert.Equal(95000 + win, a.Balance);
                    Close(h);
                    h.Do("call LotteryScene.ButtonTopClick");
                    h.Do("call LotteryScene.ButtonHistoryClick");
                    shown = h.RunUntilShown("CellHistoryLottery(Clone)/mLblContent: Lô 23");
                    Assert.DoesNotContain("Chưa có kết quả", shown);
                    // After the draw the history no longer shows pending results, and alice heads
                    // the winners' log exactly when she won something.
                    Assert.Equal(win > 0, shown.Contains("CellLogLottery1(Clone)/mLblPlayer: alice"));
                }
                finally
                {
                    // Restored even when an assert fails, so other tests see the real clock.
                    Lottery.Now = now;
                }
            }
        }
    }
}
