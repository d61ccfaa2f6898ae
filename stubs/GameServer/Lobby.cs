// Part of the game server stand-in: the lobby's requests that no other area answers (the events
// of the menu, 3500; the top-up type, 3005), the games the login reply turns off, and the jackpots
// of the games (status 3523 and the winners' log 3525). The games feed a jackpot with
// AddToJackpot and pay it with WinJackpot.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using rallator.proto;

namespace GameServer
{
    public static class Lobby
    {
        // The games the login reply turns off (the lobby hides their buttons), from the setting
        // GAMESERVER_DISABLED_GAMES ("xito,phom"); a test may change the list.
        public static readonly List<string> DisabledGames = (Environment.GetEnvironmentVariable("GAMESERVER_DISABLED_GAMES") ?? string.Empty)
            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        // The games that have a jackpot, and what a jackpot holds when it opens or after a win.
        public static readonly string[] JackpotGames = { "tienlenmn", "tienlenmndc", "sam", "phom", "bing", "lieng", "bacay", "poker", "xito", "catte" };
        public const long JACKPOT_START = 10000000;

        class Jackpot
        {
            public long Value = JACKPOT_START;
            // The winners, oldest first: user, koin, time (ms).
            public readonly List<Tuple<string, long, long>> Winners = new List<Tuple<string, long, long>>();
        }

        static readonly ConditionalWeakTable<Server, Dictionary<string, Jackpot>> sJackpots = new ConditionalWeakTable<Server, Dictionary<string, Jackpot>>();

        static Jackpot JackpotOf(Server server, string gameCode)
        {
            Dictionary<string, Jackpot> all = sJackpots.GetValue(server, x => new Dictionary<string, Jackpot>());
            if (!all.ContainsKey(gameCode))
                all[gameCode] = new Jackpot();
            return all[gameCode];
        }

        public static void AddToJackpot(Server server, string gameCode, long koin)
        {
            JackpotOf(server, gameCode).Value += koin;
        }

        /// <summary>
        /// The player takes the jackpot of the game, which opens again at its start value.
        /// </summary>
        public static long WinJackpot(Server server, string gameCode, Account a)
        {
            Jackpot j = JackpotOf(server, gameCode);
            long win = j.Value;
            a.Balance += win;
            j.Winners.Add(Tuple.Create(a.UserName, win, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
            j.Value = JACKPOT_START;
            return win;
        }

        // The events of the menu (event 31: sender, title, content a message): the jackpots.
        [Service(3500)]
        static void MissionStatus(Session s)
        {
            CommonVectorValue r = new CommonVectorValue();
            foreach (string game in JackpotGames)
                r.lstStringValue.AddRange(new[] { "Jackpot", "Hũ " + RallatorUtil.GetGameTitleFromCode(game),
                    "Hũ đang có " + RallatorUtil.FormatCurrency(JackpotOf(s.Server, game).Value) + " Koin" });
            s.Send(3500, r);
        }

        // The top-up type (event 149): the first way of paying that is on (Accounts.PaymentStatus).
        [Service(3005)]
        static void TopUpType(Session s)
        {
            CommonInt r = new CommonInt();
            r.value = Math.Max(0, Array.IndexOf(Accounts.PaymentStatus, 1L));
            s.Send(3005, r);
        }

        // Strings: game code. The jackpot (event 401): strings game, title, text, note; ints open
        // (1), koin, closing (0). A game without a jackpot gets an empty reply, and its button stays
        // hidden.
        [Service(3523)]
        static void JackpotStatus(Session s, CommonVectorValue req)
        {
            string game = req.lstStringValue[0];
            CommonVectorValue r = new CommonVectorValue();
            if (JackpotGames.Contains(game))
            {
                Jackpot j = JackpotOf(s.Server, game);
                r.lstStringValue.AddRange(new[] { game, "Hũ " + RallatorUtil.GetGameTitleFromCode(game),
                    "Hũ đang có " + RallatorUtil.FormatCurrency(j.Value) + " Koin", j.Winners.Count + " lần nổ hũ" });
                r.lstIntValue.AddRange(new long[] { 1, j.Value, 0 });
            }
            s.Send(3523, r);
        }

        // Strings: game code. The winners, newest first (event 402): strings game, then the users;
        // ints koin and time a winner.
        [Service(3525)]
        static void JackpotWinners(Session s, CommonVectorValue req)
        {
            string game = req.lstStringValue[0];
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.Add(game);
            foreach (Tuple<string, long, long> w in Enumerable.Reverse(JackpotOf(s.Server, game).Winners))
            {
                r.lstStringValue.Add(w.Item1);
                r.lstIntValue.AddRange(new[] { w.Item2, w.Item3 });
            }
            s.Send(3525, r);
        }
    }
}
