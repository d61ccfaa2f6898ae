// Stand-in for the game server: the game rules by game code (332), the Q&A chat with the admin
// (30001 list, 30000 send), feedback (151, kept), the "only messages from friends" setting (35) and
// who has the tài xỉu mini open (322 join, 321 leave).
using System;
using System.Collections.Generic;
using System.Linq;
using rallator.proto;

namespace GameServer
{
    public static class Help
    {
        // The rules and the terms the server holds, by game code.
        public static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "phom", "Phỏm: mỗi người 9 lá (người đánh đầu 10 lá). Lần lượt bốc hoặc ăn bài, đánh một lá; hạ phỏm (3 lá cùng số hoặc sảnh cùng chất). Hết ván, ít điểm nhất thắng; ù khi cả 9 lá đều vào phỏm." },
            { "xito", "Xì tố: mỗi người 2 lá úp, sau đó chia dần từng lá ngửa. Mỗi vòng theo, tố hoặc bỏ. Bộ 5 lá mạnh nhất thắng cả tiền cược." },
            { "tienlenmn", "Tiến lên miền Nam: mỗi người 13 lá, đánh lá hay bộ lớn hơn bộ trước (đôi, sám, sảnh); 2 lớn nhất. Ai hết bài trước thắng." },
            { "tienlenmndc", "Tiến lên đếm lá: như tiến lên miền Nam; hết ván, người thua trả theo số lá còn lại trên tay." },
            { "tienlenmnnhatantat", "Tiến lên nhất ăn tất: như tiến lên miền Nam; người về nhất ăn toàn bộ tiền cược của bàn." },
            { "bacay", "Ba cây: mỗi người 3 lá, điểm là hàng đơn vị của tổng; 3 lá J, Q, K là ba tiên. Điểm cao hơn thắng." },
            { "bacaychuong", "Ba cây chương: như ba cây, người giữ chương đấu với từng người; người thắng lớn nhất giữ chương ván sau." },
            { "bing", "Mậu binh: 13 lá xếp thành 3 chi (5, 5, 3 lá), chi sau mạnh hơn chi trước. So từng chi với mỗi người; binh lủng thua cả 3 chi." },
            { "lieng", "Liêng: mỗi người 3 lá. Sáp (3 lá cùng số) lớn nhất, rồi liêng (sảnh), ảnh, rồi điểm. Tố, theo hoặc úp bỏ mỗi vòng." },
            { "lieng9p", "Liêng 9 người: luật như liêng, bàn đến 9 người chơi." },
            { "sam", "Sâm: mỗi người 10 lá, đánh như tiến lên. Có thể báo sâm trước khi đánh: đi hết bài không ai chặn được thì thắng lớn." },
            { "catte", "Cát tê: mỗi người 6 lá, 6 vòng; mỗi vòng đánh lá lớn hơn cùng chất hoặc úp. Người thắng vòng cuối thắng ván." },
            { "taixiu", "Tài xỉu: đặt cửa tài (tổng 3 xúc xắc 11-18) hoặc xỉu (3-10). Đoán đúng ăn bằng tiền đặt." },
            { "taixiusv", "Tài xỉu mini: đặt tài hoặc xỉu trong thời gian đặt cửa; sau khi lắc, cửa đúng ăn bằng tiền đặt." },
            { "xocdia", "Xóc đĩa: đặt cửa chẵn, lẻ hoặc số mặt đỏ của 4 đồng xu. Cửa đúng ăn theo tỉ lệ của cửa." },
            { "baucua", "Bầu cua: đặt vào 6 linh vật; mỗi xúc xắc ra linh vật nào, cửa đó ăn bằng tiền đặt." },
            { "poker", "Poker: mỗi người 2 lá riêng và 5 lá chung. Cược qua 4 vòng; bộ 5 lá mạnh nhất thắng." },
            { "xoso", "Xổ số: đặt lô, đề, ba càng hoặc lô xiên theo kết quả xổ số miền Bắc mỗi ngày. Lô trúng theo 2 số cuối của mọi giải, đề theo 2 số cuối giải đặc biệt, ba càng theo 3 số cuối giải đặc biệt." },
            { "dieukhoan", "Điều khoản sử dụng: Koin chỉ dùng trong trò chơi, không quy đổi ra tiền. Nghiêm cấm gian lận, mua bán Koin ngoài hệ thống. Tài khoản vi phạm sẽ bị khóa." }
        };

        // Feedback as it arrived: user name and text.
        public static readonly List<string[]> Feedback = new List<string[]>();

        class Line
        {
            public int Type;
            public string Text, Time;
        }

        static readonly Dictionary<Account, List<Line>> sChats = new Dictionary<Account, List<Line>>();
        static readonly HashSet<Account> sOnlyFriends = new HashSet<Account>();
        static readonly HashSet<Session> sTxMini = new HashSet<Session>();
        const int PAGE = 10;

        /// <summary>
        /// The player takes messages only from friends (setting 35).
        /// </summary>
        public static bool OnlyFriendMessages(Account a)
        {
            return sOnlyFriends.Contains(a);
        }

        /// <summary>
        /// The sessions that have the tài xỉu mini open.
        /// </summary>
        public static IEnumerable<Session> TxMiniPlayers
        {
            get { return sTxMini; }
        }

        [Service(332)]
        static void Rules(Session s, CommonString req)
        {
            string code = req.value ?? string.Empty;
            string text;
            if (!Texts.TryGetValue(code, out text) && !Texts.TryGetValue(code.Replace("solo", string.Empty).Replace("bingnew", "bing"), out text))
                text = "Chưa có hướng dẫn cho trò chơi này.";
            s.Send(332, new CommonString { value = text });
        }

        // Ints: lines the client has, a flag; string: the newest time it has. Reply: the flag, then
        // a type a line (1 player, 2 admin); text and time a line, newest first from that line on.
        [Service(30001)]
        static void Chat(Session s, CommonVectorValue req)
        {
            SendChat(s, req.lstIntValue.Count > 0 ? (int)req.lstIntValue[0] : 0);
        }

        static void SendChat(Session s, int from)
        {
            if (s.User == null)
                return;
            List<Line> lines;
            if (!sChats.TryGetValue(s.User, out lines))
                lines = new List<Line>();
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(0);
            foreach (Line l in Enumerable.Reverse(lines).Skip(from).Take(PAGE))
            {
                r.lstIntValue.Add(l.Type);
                r.lstStringValue.Add(l.Text);
                r.lstStringValue.Add(l.Time);
            }
            s.Send(30001, r);
        }

        // String: the message. The list is sent again from its newest line.
        [Service(30000)]
        static void ChatSend(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            string text = req.lstStringValue.Count > 0 ? req.lstStringValue[0].Trim() : string.Empty;
            if (text != string.Empty)
            {
                if (!sChats.ContainsKey(s.User))
                    sChats[s.User] = new List<Line>();
                sChats[s.User].Add(new Line { Type = 1, Text = text, Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            }
            SendChat(s, 0);
        }

        [Service(151)]
        static void SendFeedback(Session s, CommonString req)
        {
            Feedback.Add(new[] { s.User != null ? s.User.UserName : string.Empty, req.value });
        }

        // Int: 1 messages from friends only, 0 from anyone.
        [Service(35)]
        static void OnlyFriends(Session s, CommonVectorValue req)
        {
            if (s.User == null || req.lstIntValue.Count == 0)
                return;
            if (req.lstIntValue[0] == 1)
                sOnlyFriends.Add(s.User);
            else
                sOnlyFriends.Remove(s.User);
        }

        [Service(322)]
        static void TxMiniJoin(Session s)
        {
            sTxMini.Add(s);
        }

        [Service(321)]
        [Service(Server.Disconnected)]
        static void TxMiniLeave(Session s)
        {
            sTxMini.Remove(s);
        }
    }
}
