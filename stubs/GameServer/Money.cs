// Stand-in for the game server: free koin and missions (3505, 3504, 58005, 58006), gift codes (3033),
// the shop's config (3380) and the promotion states sent after login (58932, 58007, 58930), card
// top-ups (38, 3385, 3388, 3023, 3029), the shop's claims (3383, 3389), purchase verification (3008,
// 3020, 3028) and the top-up log (30004). A card or a purchase is checked by a card or store server
// that this stand-in cannot reach, so each is refused and written into the player's top-up log.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using rallator.proto;

namespace GameServer
{
    public static class Money
    {
        // Gift codes the server knows and what each pays; each pays once to an account.
        public static readonly Dictionary<string, long> GiftCodes = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase)
        {
            { "TANTHU", 10000 }, { "CHAOMUNG", 5000 }
        };
        public const long DAILY_KOIN = 2000, REFERRAL_KOIN = 5000, RATE_KOIN = 1000, ONLINE_KOIN = 1000, FREE_KOIN = 3000;
        // How long a player is online before the online mission pays.
        public static TimeSpan OnlineTime = TimeSpan.FromMinutes(5);
        const string CARD_DOWN = "Hệ thống kiểm tra thẻ đang bận, không nạp được thẻ. Vui lòng thử lại sau.";
        const string STORE_DOWN = "Không xác minh được giao dịch với cửa hàng. Giao dịch chưa được ghi nhận.";

        class State
        {
            public DateTime DailyDone, FreeKoinDone;
            public int DailyCode;
            public bool OnlineDone, RateDone, Referred;
            public HashSet<string> Gifts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public List<string> TopUpLog = new List<string>();
        }

        static readonly Dictionary<Account, State> sStates = new Dictionary<Account, State>();
        static readonly Dictionary<Session, DateTime> sOnline = new Dictionary<Session, DateTime>();

        static State Of(Account a)
        {
            State st;
            if (!sStates.TryGetValue(a, out st))
                sStates[a] = st = new State();
            return st;
        }

        // A message box on the client (63994, event 905).
        public static void Popup(Session s, string msg)
        {
            s.Send(63994, new CommonString { value = msg });
        }

        public static void Pay(Session s, long koin)
        {
            s.User.Balance += koin;
            s.Send(25, new CommonInt { value = s.User.Balance });
        }

        public static string Koin(long koin)
        {
            return koin.ToString("N0", System.Globalization.CultureInfo.InvariantCulture).Replace(',', '.');
        }

        [Service(150)]
        static void Connected(Session s)
        {
            sOnline[s] = DateTime.Now;
        }

        [Service(Server.Disconnected)]
        static void Gone(Session s)
        {
            sOnline.Remove(s);
        }

        // ---- missions ----

        // Three ints (id, status, value) and three strings (action, message, title) a mission.
        [Service(3505)]
        static void Missions(Session s)
        {
            if (s.User == null)
                return;
            State st = Of(s.User);
            if (st.DailyDone != DateTime.Today && st.DailyCode == 0)
                st.DailyCode = s.Server.Random.Next(100000, 1000000);
            CommonVectorValue r = new CommonVectorValue();
            AddMission(r, 8, st.DailyDone == DateTime.Today, DAILY_KOIN, st.DailyCode.ToString(), "Nhiệm vụ hằng ngày: nhập mã để nhận " + Koin(DAILY_KOIN) + " Koin");
            AddMission(r, 14, st.Referred, REFERRAL_KOIN, string.Empty, "Nhập mã giới thiệu (tên tài khoản của người giới thiệu) để nhận " + Koin(REFERRAL_KOIN) + " Koin");
            AddMission(r, 4, st.RateDone, RATE_KOIN, "market://details?id=" + BemConstants.PACKAGE_NAME, "Đánh giá trò chơi trên cửa hàng để nhận " + Koin(RATE_KOIN) + " Koin");
            s.Send(3505, r);
        }

        static void AddMission(CommonVectorValue r, int id, bool done, long koin, string action, string msg)
        {
            r.lstIntValue.AddRange(new long[] { id, done ? 1 : 0, koin });
            r.lstStringValue.AddRange(new[] { action, msg, "Nhận Koin" });
        }

        // Ints: mission id (and an id for a present); strings: what the player entered.
        [Service(3504)]
        static void MissionDone(Session s, CommonVectorValue req)
        {
            if (s.User == null || req.lstIntValue.Count == 0)
                return;
            State st = Of(s.User);
            string text = req.lstStringValue.Count > 0 ? req.lstStringValue[0].Trim() : string.Empty;
            long paid = 0;
            string msg;
            switch (req.lstIntValue[0])
            {
                case 8:
                    if (st.DailyDone == DateTime.Today)
                        msg = "Bạn đã nhận thưởng nhiệm vụ hôm nay.";
                    else if (text != st.DailyCode.ToString())
                        msg = "Mã không đúng. Hãy nhập đúng mã của nhiệm vụ.";
                    else
                    {
                        st.DailyDone = DateTime.Today;
                        st.DailyCode = 0;
                        paid = DAILY_KOIN;
                        msg = "Hoàn thành nhiệm vụ hằng ngày.";
                    }
                    break;
                case 14:
                    Account by;
                    if (st.Referred)
                        msg = "Bạn đã nhập mã giới thiệu rồi.";
                    else if (!s.Server.Accounts.TryGetValue(text, out by) || by == s.User)
                        msg = "Mã giới thiệu " + text + " không đúng.";
                    else
                    {
                        st.Referred = true;
                        paid = REFERRAL_KOIN;
                        msg = "Bạn đã nhập mã giới thiệu của " + by.ScreenName + ".";
                    }
                    break;
                case 4:
                    msg = st.RateDone ? "Nhiệm vụ đã được hoàn thành." : "Cảm ơn bạn đã đánh giá trò chơi.";
                    if (!st.RateDone)
                        paid = RATE_KOIN;
                    st.RateDone = true;
                    break;
                default:
                    msg = "Nhiệm vụ không có.";
                    break;
            }
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(paid > 0 ? 1 : 0);
            r.lstStringValue.Add(msg);
            s.Send(3504, r);
            if (paid > 0)
            {
                Pay(s, paid);
                msg += " Bạn nhận được " + Koin(paid) + " Koin.";
            }
            Popup(s, msg);
        }

        // The online mission: status (0 not yet, 1 paid); title and description.
        [Service(58005)]
        static void Online(Session s)
        {
            if (s.User != null)
                SendOnline(s, Of(s.User));
        }

        static void SendOnline(Session s, State st)
        {
            if (!sOnline.ContainsKey(s))
                sOnline[s] = DateTime.Now;
            TimeSpan left = OnlineTime - (DateTime.Now - sOnline[s]);
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(st.OnlineDone ? 1 : 0);
            r.lstStringValue.Add("Online " + OnlineTime.TotalMinutes + " phút nhận " + Koin(ONLINE_KOIN) + " Koin");
            r.lstStringValue.Add(st.OnlineDone ? "Bạn đã nhận thưởng online." : left > TimeSpan.Zero
                ? "Còn " + Math.Ceiling(left.TotalMinutes) + " phút nữa là nhận được thưởng." : "Đã đủ thời gian online, hãy nhận thưởng.");
            s.Send(58005, r);
        }

        [Service(58006)]
        static void OnlineDone(Session s)
        {
            if (s.User == null)
                return;
            State st = Of(s.User);
            if (!st.OnlineDone && DateTime.Now - sOnline.GetValueOrDefault(s, DateTime.Now) >= OnlineTime)
            {
                st.OnlineDone = true;
                Pay(s, ONLINE_KOIN);
                Popup(s, "Bạn nhận được " + Koin(ONLINE_KOIN) + " Koin thưởng online.");
            }
            SendOnline(s, st);
        }

        // ---- gift code ----

        [Service(3033)]
        static void GiftCode(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            string code = req.lstStringValue.Count > 0 ? req.lstStringValue[0].Trim() : string.Empty;
            State st = Of(s.User);
            long koin;
            if (!GiftCodes.TryGetValue(code, out koin))
                Popup(s, "Mã quà tặng " + code + " không đúng.");
            else if (!st.Gifts.Add(code))
                Popup(s, "Mã quà tặng " + code + " đã được sử dụng.");
            else
            {
                Pay(s, koin);
                Popup(s, "Nhận quà thành công: " + Koin(koin) + " Koin.");
            }
        }

        // ---- shop ----

        // Strings: the tabs, the card kinds, and the packs by tab id (PanelShopNew, RemoteConfigDataFake).
        [Service(3380)]
        static void ShopConfig(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            State st = Of(s.User);
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.Add(JsonConvert.SerializeObject(new object[]
            {
                new { id = 10, status = 1, name = "Lần đầu" }, new { id = 20, status = 1, name = "Hằng ngày" },
                new { id = 30, status = 1, name = "Đặc biệt" }, new { id = 40, status = 1, name = "KOIN" },
                new { id = 50, status = 1, name = "Quà ngày" }
            }));
            r.lstStringValue.Add(JsonConvert.SerializeObject(Cards));
            Dictionary<string, object> packs = new Dictionary<string, object>();
            packs["10"] = new { status = 1, day = 7, koin_old = 100000, koin_km = 150000, productId = "ixnevio.type8" };
            packs["20"] = new
            {
                chests = new[] { 20000, 50000, 100000 }.Select((m, i) => new { status = 1, productId = "ixnevio.type" + (9 + i), name = "Rương " + (i + 1), koin = m * 3 / 2, vipPoint = m / 1000, money = m }),
                daily_bonus_display = st.FreeKoinDone == DateTime.Today ? 0 : 1
            };
            packs["30"] = new { status = 1, pack = Specials };
            packs["40"] = new[] { 7, 30 }.Select((d, i) => new { packDays = d, packState = 3, cardValue = d * 10000, vipValue = d * 10000, koinTotal = d * 15000, koinDaily = 10000, koinFirstTime = d * 5000, productId = "ixnevio.type" + (12 + i), endDate = string.Empty });
            packs["50"] = "https://napthe.example/";
            packs["60"] = new[] { 10000, 20000, 50000, 100000, 200000, 500000 }.Select((m, i) => new { productId = "ixnevio.type" + (14 + i % 4), vietnamdong = m, koinOld = m, koinReal = m * 6 / 5 });
            r.lstStringValue.Add(JsonConvert.SerializeObject(packs));
            s.Send(3380, r);
        }

        static readonly object[] Cards =
        {
            new { status = 1, issuer = "VTT", displayName = "Viettel" }, new { status = 1, issuer = "VINA", displayName = "Vinafone" },
            new { status = 1, issuer = "MOBI", displayName = "Mobifone" }, new { status = 0, issuer = "BIT", displayName = "BIT" }
        };

        static readonly object[] Specials = new[] { 50000, 100000, 200000 }.Select((m, i) => (object)new
        {
            min = 0, max = 0, real = 20 + 10 * i, card = m, koin = m * (12 + i) / 10, koinOld = m, productId = "ixnevio.type" + (8 + i * 2), vipPoint = m / 1000
        }).ToArray();

        // After login (with the in-app rates): the lobby's packs, the first-week and the daily
        // promotion, as RemoteConfigDataFake keeps them.
        [Service(20004)]
        static void Promotions(Session s)
        {
            if (s.User == null)
                return;
            string card = JsonConvert.SerializeObject(Cards);
            CommonVectorValue lobby = new CommonVectorValue();
            lobby.lstStringValue.Add(JsonConvert.SerializeObject(new[]
            {
                new { event_type = 1, shop_pack_id = 10, event_image = string.Empty, card_config = card,
                    event_data = JsonConvert.SerializeObject(new { status = 1, day = 7, koin_old = 100000, koin_km = 150000, productId = "ixnevio.type7" }) },
                new { event_type = 1, shop_pack_id = 30, event_image = string.Empty, card_config = card,
                    event_data = JsonConvert.SerializeObject(new { status = "1", pack = Specials }) }
            }));
            s.Send(58932, lobby);
            // First week: 1 (mission panel), day, then original and promoted koin at 4 and 6.
            CommonVectorValue week = new CommonVectorValue();
            week.lstIntValue.AddRange(new long[] { 1, 1, 7, 100000, 100000, 100000, 150000 });
            week.lstStringValue.AddRange(Enumerable.Range(0, 10).Select(i => i == 6 ? "150000" : i == 9 ? "7" : string.Empty));
            s.Send(58007, week);
            // Daily: 1 (on); the packs, the card values' in-app products.
            CommonVectorValue day = new CommonVectorValue();
            day.lstIntValue.Add(1);
            day.lstStringValue.Add(JsonConvert.SerializeObject(Specials));
            day.lstStringValue.Add(string.Empty);
            day.lstStringValue.Add(JsonConvert.SerializeObject(new Dictionary<string, string> { { "50000", "devy.type8" }, { "100000", "devy.type10" }, { "200000", "devy.type11" } }));
            s.Send(58930, day);
        }

        // Card top-ups: 38 (issuer, serial, code), 3385 and 3388 (kind, serial, code, value), 3023
        // and 3029 (serial, code, ...).
        [Service(38)]
        static void CardOld(Session s, CommonVectorValue req)
        {
            RefuseCard(s, req.lstStringValue[0], req.lstStringValue[1]);
        }

        [Service(3385)]
        [Service(3388)]
        static void CardShop(Session s, CommonVectorValue req)
        {
            RefuseCard(s, req.lstStringValue[0], req.lstStringValue[1]);
        }

        [Service(3023)]
        [Service(3029)]
        static void CardPromotion(Session s, CommonVectorValue req)
        {
            RefuseCard(s, req.lstStringValue[4], req.lstStringValue[0]);
        }

        static void RefuseCard(Session s, string issuer, string serial)
        {
            if (s.User == null)
                return;
            Of(s.User).TopUpLog.Add(DateTime.Now.ToString("dd/MM/yyyy HH:mm") + " - Thẻ " + issuer + " seri " + serial + ": không thành công");
            Popup(s, CARD_DOWN);
        }

        [Service(3008)]
        [Service(3020)]
        [Service(3028)]
        static void VerifyPurchase(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            Of(s.User).TopUpLog.Add(DateTime.Now.ToString("dd/MM/yyyy HH:mm") + " - Google Play: không thành công");
            Popup(s, STORE_DOWN);
        }

        // The daily deals' free koin, once a day.
        [Service(3383)]
        static void FreeKoin(Session s)
        {
            if (s.User == null)
                return;
            State st = Of(s.User);
            if (st.FreeKoinDone == DateTime.Today)
            {
                Popup(s, "Hôm nay bạn đã nhận Koin miễn phí.");
                return;
            }
            st.FreeKoinDone = DateTime.Today;
            Pay(s, FREE_KOIN);
            Popup(s, "Bạn nhận được " + Koin(FREE_KOIN) + " Koin miễn phí.");
        }

        // Claiming a daily gift pack's koin: the player has bought no pack.
        [Service(3389)]
        static void ClaimPack(Session s, CommonVectorValue req)
        {
            if (s.User != null)
                Popup(s, "Bạn chưa mua gói quà này.");
        }

        [Service(30004)]
        static void TopUpLog(Session s)
        {
            if (s.User == null)
                return;
            List<string> log = Of(s.User).TopUpLog;
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.Add(log.Count == 0 ? "Bạn chưa nạp Koin lần nào." : string.Join("\n", log));
            s.Send(30004, r);
        }
    }
}
