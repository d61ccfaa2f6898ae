// Stand-in for the game server: the account requests (init, register, login by name with the seed
// and the password check, quick login by device id, Facebook login, link to a registered name, log
// out), the ping answer, and the requests the client sends right after login (3006, 3007, 152,
// 3011, 20004, 20005) and the balance (25). Each reply is in the form InputHandler reads.
using System.Collections.Generic;
using System.Linq;
using rallator.proto;

namespace GameServer
{
    public static class Accounts
    {
        public const long START_BALANCE = 50000;

        // The server's settings that the replies carry.
        public static readonly SmsSyntax RecoverPwdSms = new SmsSyntax { serviceCode = "MK", serviceNumber = "8079" };
        // Blind ranges: min balance, max balance, the fixed stakes, -1.
        public static readonly long[] BlindRanges = { 0, 100000, 100, 200, 500, 1000, -1, 100000, 10000000, 1000, 2000, 5000, 10000, -1 };
        // Payment: card, mobi, xsolla, iap status, then no SMS top-ups; the rate text.
        public static readonly long[] PaymentStatus = { 1, 0, 0, 0 };
        public static readonly string PaymentRates = "Thẻ 10.000 VNĐ = 10.000 Koin";
        // In-app purchase packs: base koin and multiplier.
        public static readonly long[] IapKoin = { 20000, 50000, 100000 };
        public static readonly string[] IapBonus = { "1", "1", "1" };

        [Service(253)]
        static void Pong(Session s)
        {
        }

        [Service(150)]
        static void Init(Session s, CommonVectorValue req)
        {
            InitInfoResponse r = new InitInfoResponse();
            r.smsRecoverPwd = RecoverPwdSms;
            s.Send(150, r);
        }

        static Account Create(Server server, string prefix)
        {
            int n = server.Accounts.Count + 1;
            while (server.Accounts.ContainsKey(prefix + n))
                n++;
            Account a = new Account();
            a.UserName = prefix + n;
            a.ScreenName = a.UserName;
            a.Balance = START_BALANCE;
            server.Accounts[a.UserName] = a;
            return a;
        }

        // Fields: user, password, session, email, phone, "0", version, "unity", cp, device id,
        // referral, md5("td13" + user + device id + email + "31dt"), ip.
        [Service(0)]
        static void Register(Session s, CommonVectorValue req)
        {
            List<string> v = req.lstStringValue;
            string usn = v[0];
            CommonVectorValue r = new CommonVectorValue();
            if (Md5("td13" + usn + v[9] + v[3] + "31dt") != v[11])
            {
                r.lstIntValue.Add(0);
                r.lstStringValue.Add("Dữ liệu đăng ký không hợp lệ");
            }
            else if (s.Server.Accounts.ContainsKey(usn))
            {
                r.lstIntValue.Add(0);
                r.lstStringValue.Add("Tên tài khoản " + usn + " đã có người dùng");
            }
            else
            {
                Account a = new Account();
                a.UserName = usn;
                a.Password = v[1];
                a.ScreenName = usn;
                a.Phone = v[4];
                a.Balance = START_BALANCE;
                s.Server.Accounts[usn] = a;
                r.lstIntValue.Add(1);
                r.lstStringValue.Add("Đăng ký thành công tài khoản " + usn);
            }
            s.Send(0, r);
        }

        static string Md5(string text)
        {
            return string.Concat(MD5.GetMd5Bytes(text).Select(b => b.ToString("x2")));
        }

        // An empty body asks for the seed; then the user name and the password scrambled with it
        // (RallatorUtil.EncryptNew), checked against the same scramble of the stored password.
        [Service(1)]
        static void Login(Session s, CommonVectorValue req)
        {
            List<string> v = req.lstStringValue;
            if (v.Count == 0)
            {
                s.Seed = s.Server.Random.Next(100000, 1000000);
                LoginResponse seed = new LoginResponse();
                seed.genSeed = true;
                seed.seedCode = s.Seed;
                s.Send(1, seed);
                return;
            }
            Account a;
            bool ok = s.Seed != 0 && s.Server.Accounts.TryGetValue(v[0], out a) && a.Password != null
                && RallatorUtil.EncryptNew(a.Password, s.Seed) == v[1];
            s.Seed = 0;
            if (!ok)
            {
                s.Refuse("Tên đăng nhập hoặc mật khẩu không đúng");
                return;
            }
            LogIn(s, s.Server.Accounts[v[0]]);
        }

        static void LogIn(Session s, Account a)
        {
            s.User = a;
            LoginResponse r = new LoginResponse();
            r.username = a.UserName;
            r.screenName = a.ScreenName;
            r.imgAvatar = a.Avatar;
            r.balance = a.Balance;
            r.god = a.Vip;
            r.gender = a.Gender;
            r.session = s.Id + "-" + s.Server.Random.Next();
            r.tableId = s.TableId;
            r.lstDisableGame.AddRange(Lobby.DisabledGames);
            s.Send(1, r);
        }

        // Fields: device id, device name, "0", "android", "unity", version, cp, "", device id, ip,
        // operator. The reply is the login reply (service 1).
        [Service(357)]
        static void LoginQuick(Session s, CommonVectorValue req)
        {
            string deviceId = req.lstStringValue[0];
            if (deviceId == string.Empty)
            {
                s.Refuse("Thiết bị không hợp lệ");
                return;
            }
            Account a = s.Server.Accounts.Values.FirstOrDefault(x => x.DeviceId == deviceId);
            if (a == null)
            {
                a = Create(s.Server, "guest");
                a.DeviceId = deviceId;
            }
            LogIn(s, a);
            if (a.Password == null && !a.RejectLink)
            {
                // The offer to link the quick account (event 1471: title, message, note, "don't show again").
                CommonVectorValue offer = new CommonVectorValue();
                offer.lstStringValue.AddRange(new[] { "Liên kết tài khoản", "Tài khoản chơi nhanh chỉ dùng được trên máy này.",
                    "Hãy liên kết với một tài khoản đăng ký để giữ Koin khi đổi máy.", "Không hiện lại" });
                s.Send(3014, offer);
            }
        }

        [Service(3015)]
        static void RejectLink(Session s)
        {
            if (s.User != null)
                s.User.RejectLink = true;
        }

        // Fields: Facebook id, token, gender, ..., user name (13). The reply is the login reply.
        [Service(101)]
        static void LoginFacebook(Session s, CommonVectorValue req)
        {
            List<string> v = req.lstStringValue;
            Account a = s.Server.Accounts.Values.FirstOrDefault(x => x.FbId == v[0]);
            if (a == null)
            {
                a = Create(s.Server, "fb");
                a.FbId = v[0];
                if (v[13] != string.Empty)
                    a.ScreenName = v[13];
            }
            LogIn(s, a);
        }

        // Fields: user, password, phone. Gives the quick account of this session that name and
        // password (it keeps its screen name and device); the reply 3016 (event 1472) has no body.
        [Service(3014)]
        static void Link(Session s, CommonVectorValue req)
        {
            List<string> v = req.lstStringValue;
            Account a = s.User;
            if (a == null || a.Password != null)
            {
                s.Refuse("Tài khoản này không phải tài khoản chơi nhanh");
                return;
            }
            if (s.Server.Accounts.ContainsKey(v[0]))
            {
                s.Refuse("Tên tài khoản " + v[0] + " đã có người dùng");
                return;
            }
            s.Server.Accounts.Remove(a.UserName);
            a.UserName = v[0];
            a.Password = v[1];
            a.Phone = v[2];
            s.Server.Accounts[a.UserName] = a;
            s.Send(3016, null);
        }

        [Service(7)]
        static void Logout(Session s)
        {
            s.User = null;
            s.Send(7, new CommonString());
        }

        [Service(25)]
        static void Balance(Session s)
        {
            CommonInt r = new CommonInt();
            r.value = s.User != null ? s.User.Balance : 0;
            s.Send(25, r);
        }

        // The promotion message: no promotion running.
        [Service(3006)]
        static void KmMessage(Session s)
        {
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(0);
            r.lstStringValue.AddRange(new[] { string.Empty, string.Empty, string.Empty });
            s.Send(3006, r);
        }

        // Resume info: no koin sale, the disabled games as at login, no seed (the session is logged in).
        [Service(3007)]
        static void ResumeInfo(Session s)
        {
            LoginResponse r = new LoginResponse();
            r.lstDisableGame.AddRange(Lobby.DisabledGames);
            s.Send(3007, r);
        }

        [Service(152)]
        static void Blinds(Session s)
        {
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(BlindRanges);
            s.Send(152, r);
        }

        // Fields: operator, cp, "", package name.
        [Service(3011)]
        static void Payment(Session s, CommonVectorValue req)
        {
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(PaymentStatus);
            r.lstStringValue.Add(PaymentRates);
            s.Send(3011, r);
        }

        [Service(20004)]
        static void Iap(Session s)
        {
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(IapKoin);
            r.lstStringValue.AddRange(IapBonus);
            s.Send(20004, r);
        }

        // The ATM switch (off) and its help text (none).
        [Service(20005)]
        static void BitInfo(Session s)
        {
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(0);
            r.lstStringValue.Add(string.Empty);
            s.Send(20005, r);
        }
    }
}
