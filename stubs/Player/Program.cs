// Stand-in for the engine player: it sets the server, registers the scene table, loads the first
// scene and runs frames in real time, reading typed commands between frames (one a line):
//   call <Script>.<Method> [argument]   a tap on a button wired to that handler (an argument that is
//                                       the path of an object with that script, "path[n]" the n-th
//                                       at that path: that one of several)
//   type <object path> <text>           sets that object's UIInput value
//   show                                the screen as text: scene, labels, open panels, inputs
//   wait <seconds>                      runs frames for that long
//   back                                the device's back key for one frame
//   quit                                ends (so does the end of the input)
// An object path that holds spaces is written in quotes: type "UI Root/Panel/Input" text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    const string FirstScene = "SceneSplash";
    const float FrameTime = 1f / 30f;

    // Scene name -> the scripts on its root object "UI Root", by class name; a class that is not
    // in the build is left out.
    static readonly Dictionary<string, string[]> SceneTable = new Dictionary<string, string[]>
    {
        { "SceneSplash", new[] { "SplashScene" } },
        { "SceneLogin", new[] { "LoginScene" } },
        { "SceneRegister", new[] { "RegisterScene" } },
        { "SceneGames", new[] { "GamesScene" } },
        { "SceneTables", new[] { "TablesScene" } },
        { "ScenePokerTables", new[] { "TablesPokerScene" } },
        { "SceneGame4", new[] { "GameScriptFactory" } },
        { "SceneGame9", new[] { "GameScriptFactory" } },
        { "SceneGameXocdia", new[] { "GameScriptFactory", "GameXocdia" } },
        { "SceneGameBaucua", new[] { "GameScriptFactory", "GameBaucua" } },
        { "SceneGameCatte", new[] { "GameScriptFactory", "GameCatte" } },
        { "SceneGamePoker", new[] { "GameScriptFactory", "GameXito" } },
        { "SceneGameXito", new[] { "GameScriptFactory", "GamePoker9", "GameXito" } },
        { "SceneGameMaubinh2", new[] { "GameScriptFactory2" } },
        { "SceneGamePokerHelp", new[] { "GambPokerHelp" } },
        { "SceneGameLottery", new[] { "LotteryScene" } },
        { "SceneTopRich", new[] { "TopRichScene", "PlayerTopRickInfo" } },
        { "SceneTopLevel", new[] { "TopLevelScene", "PlayerTopLevelInfo" } },
        { "SceneTopVip", new[] { "TopVipScene", "PlayerTopVipInfo" } },
        { "SceneFriend", new[] { "FriendScene" } },
        { "ScenePlayerInfo", new[] { "PlayerInfoScene" } },
        { "SceneKoinTransfer", new[] { "TransferKoinScene" } },
        { "SceneHoiDapAM", new[] { "HoidapScene" } },
        { "SceneHelp", new[] { "HelpScene" } },
        { "SceneNotify", new[] { "NotifyScene" } },
        { "SceneFreeKoin", new[] { "FreeKoinScene" } },
        { "SceneFreeKoinPresent", new[] { "SceneFreeKoinPresent" } },
        { "SceneFreeKoinFacebook", new string[0] },
    };

    // Lengths of the serialized lists that scripts index ("Class.field").
    static readonly Dictionary<string, int> ListLengths = new Dictionary<string, int>
    {
        { "PanelTaiXiuMini.mListGoDice", 3 },
        { "PanelTaiXiuMini.mListDicePosition", 3 },
        { "PanelTopNew.LstButtonActive", 3 },
        { "PanelTopNew.PopupHelp", 2 },
        { "SwipingPage.LstDot", 3 },
        { "SwipingPage.LstDotObject", 3 },
        { "PanelDailyIAPDay.ListPackIAP", 3 },
        { "PlayerTopVipInfo.LstArmorial", 5 },
        { "GamesScene.mLstTycoon", 4 },
        { "LotteryLoXien.mListTextLoXien", 4 },
        { "PackDailyDeals.LstChest", 3 },
        { "PackDailyGifts.LstPack", 2 },
        { "PackSpecial.LstPack", 3 },
        { "ShopKoin.LstPack", 6 },
    };

    // The scripts of prefabs named otherwise than their class (prefab name -> class).
    static readonly Dictionary<string, string> PrefabScripts = new Dictionary<string, string>
    {
        { "PanelQuyenLoi_2", "PanelQuyenLoi" },
        { "PanelDatMKKet", "PanelSetPwdKet" },
        { "PanelDoiMKKet", "PanelChangePwdKet" },
        { "PanelDailyIAPDAY", "PanelDailyIAPDay" },
        { "PanelReloadCardIAPDay", "PanelNapCardDay" },
        { "PopupMini", "PoupMiniGameXocDia" },
        { "PanelMiniGameXocdia", "GameMiniXocDia" },
        { "PanelHistory", "PanelHistorySicbo" },
        { "BoxTaiXiuBet", "TaiXiuBoxBet" },
        { "BtnTaiXiuHistory", "BtnTxHistory" },
    };

    // Children of prefabs that carry a script of their own: prefab name, class.
    static readonly string[][] PrefabParts =
    {
        new[] { "PanelMiniGameXocdia", "XocdiaMiniGame" },
    };

    // Components that prefabs carry beside their script: prefab name, class.
    static readonly string[][] PrefabComponents =
    {
        new[] { "CellHoidapAd", "UIDragScrollView" },
        new[] { "CellHoidapUs", "UIDragScrollView" },
    };

    // Scene objects under "UI Root" that carry a script and start inactive: scene, object (a root
    // script's field of that name; "A/B": A's script's field B), script.
    static readonly string[][] SceneObjects =
    {
        new[] { "SceneGames", "PanelViewNAPNew", "PanelScrollViewNapNew" },
        new[] { "SceneGames", "PanelViewNAPNew/PanelDailyQuest", "PanelDailyQuest" },
        new[] { "SceneGameXocdia", "imgHist", "UISprite" },
    };

    static Assembly sGame = typeof(CommonPreference).Assembly;

    public static int Main(string[] args)
    {
        int at = Array.IndexOf(args, "--server");
        if (at >= 0 && at + 1 < args.Length)
            CommonPreference.GetInstance().SaveLastConnectedServer(args[at + 1]);

        RegisterScenes();
        EngineHost.LoadScene(FirstScene);
        EngineHost.Step(FrameTime);

        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        while (!EngineHost.QuitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            if (now >= waitUntil)
            {
                string line;
                if (lines.TryTake(out line))
                {
                    if (!Command(line.Trim(), now, ref waitUntil))
                        break;
                }
                else if (lines.IsCompleted)
                    break;
            }
            Thread.Sleep(Math.Max(0, (int)((last + FrameTime - clock.Elapsed.TotalSeconds) * 1000)));
            now = clock.Elapsed.TotalSeconds;
            EngineHost.Step((float)Math.Min(now - last, 1.0 / 3.0));
            last = now;
        }
        Console.Out.Flush();
        return 0;
    }

    public static void RegisterScenes()
    {
        foreach (KeyValuePair<string, string[]> scene in SceneTable)
            EngineHost.RegisterScene(scene.Key, scene.Value.Select(n => sGame.GetType(n)).Where(t => t != null).ToArray(), ListLengths);
        foreach (KeyValuePair<string, string> prefab in PrefabScripts)
            EngineHost.RegisterPrefab(prefab.Key, sGame.GetType(prefab.Value));
        foreach (string[] p in PrefabParts)
            EngineHost.RegisterPrefabPart(p[0], sGame.GetType(p[1]));
        foreach (string[] c in PrefabComponents)
            EngineHost.RegisterPrefabComponent(c[0], System.Type.GetType(c[1] + ", NGUI"));
        foreach (string[] o in SceneObjects)
            EngineHost.RegisterSceneObject(o[0], o[1], sGame.GetType(o[2]) ?? System.Type.GetType(o[2] + ", NGUI"));
    }

    // One command for a host that runs the frames itself (tests): "wait" runs frames for that much
    // game time; returns what the command printed.
    public static string Command(string line)
    {
        System.IO.TextWriter console = Console.Out;
        System.IO.StringWriter text = new System.IO.StringWriter();
        Console.SetOut(text);
        try
        {
            double waitUntil = 0;
            Command(line.Trim(), 0, ref waitUntil);
            if (waitUntil > 0)
                EngineHost.Run((float)waitUntil);
        }
        finally
        {
            Console.SetOut(console);
        }
        return text.ToString();
    }

    // One command; false ends the program.
    static bool Command(string line, double now, ref double waitUntil)
    {
        string verb = line.Split(' ')[0];
        string rest = line.Substring(verb.Length).Trim();
        switch (verb)
        {
            case "":
                break;
            case "call":
                Call(rest);
                break;
            case "type":
                TypeText(rest);
                break;
            case "show":
                Show();
                break;
            case "wait":
                waitUntil = now + double.Parse(rest, CultureInfo.InvariantCulture);
                break;
            case "back":
                EngineHost.PressBack();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("error: unknown command " + verb);
                break;
        }
        return true;
    }

    // Splits off a first word, or a quoted first part.
    static string First(string s, out string rest)
    {
        int end = s.StartsWith("\"") ? s.IndexOf('"', 1) : s.IndexOf(' ');
        if (end < 0)
            end = s.Length;
        string first = s.Substring(0, end).Trim('"');
        rest = end < s.Length ? s.Substring(end + 1).Trim() : string.Empty;
        return first;
    }

    static void Call(string rest)
    {
        string arg;
        string target = First(rest, out arg);
        arg = arg.Trim('"');
        int dot = target.LastIndexOf('.');
        if (dot < 0)
        {
            Console.WriteLine("error: call needs <Script>.<Method>");
            return;
        }
        string script = target.Substring(0, dot), method = target.Substring(dot + 1);
        List<Component> found = EngineHost.Components(script).ToList();
        Component c = found.OrderBy(x => (x.GetType().Name == script ? 0 : 2) + ((x as Behaviour)?.enabled == false ? 1 : 0)).FirstOrDefault();
        // An argument that is the path of an object carrying the script picks that one (the tapped
        // button of several alike; "path[n]": the n-th, from 0, of those at that path, in the
        // order show lists them) and is not passed on.
        int nth = 0, open = arg.LastIndexOf('[');
        string path = arg;
        if (arg.EndsWith("]") && open > 0 && int.TryParse(arg.Substring(open + 1, arg.Length - open - 2), out nth))
            path = arg.Substring(0, open);
        Component at = found.Where(x => EngineHost.PathOf(x.gameObject) == path).Skip(nth).FirstOrDefault();
        if (at != null)
        {
            c = at;
            arg = string.Empty;
        }
        if (c == null)
        {
            Console.WriteLine("error: no active " + script);
            return;
        }
        int count = arg.Length > 0 ? 1 : 0;
        MethodInfo m = null;
        for (System.Type t = c.GetType(); m == null && t != null; t = t.BaseType)
            m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(x => x.Name == method && x.GetParameters().Length <= 1)
                .OrderBy(x => Math.Abs(x.GetParameters().Length - count)).FirstOrDefault();
        if (m == null)
        {
            Console.WriteLine("error: " + c.GetType().Name + " has no method " + method);
            return;
        }
        EngineHost.Execute(() =>
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] values = ps.Length == 0 ? null : new[] { Argument(ps[0].ParameterType, arg) };
            m.Invoke(c, values);
        });
    }

    static object Argument(System.Type type, string arg)
    {
        if (type == typeof(GameObject))
            return arg.Length == 0 ? null : EngineHost.Find(arg);
        if (typeof(Component).IsAssignableFrom(type))
            return arg.Length == 0 ? null : EngineHost.Find(arg).GetComponent(type);
        if (type == typeof(string))
            return arg;
        if (arg.Length == 0)
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type.IsEnum)
            return Enum.Parse(type, arg);
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static void TypeText(string rest)
    {
        string text;
        string path = First(rest, out text);
        EngineHost.Execute(() =>
        {
            GameObject go = EngineHost.Find(path);
            System.Type input = System.Type.GetType("UIInput, NGUI") ?? typeof(CommonPreference).Assembly.GetType("UIInput");
            Component c = go.GetComponent(input);
            if (c == null)
                Console.WriteLine("error: no UIInput on " + path);
            else
                input.GetProperty("value").SetValue(c, text);
        });
    }

    static string Text(Component c, string property)
    {
        object v = c.GetType().GetProperty(property)?.GetValue(c);
        return (v as string ?? string.Empty).Replace("\r", "").Replace("\n", "\\n");
    }

    static void Show()
    {
        Console.WriteLine("scene " + EngineHost.ActiveSceneName);
        foreach (Component c in EngineHost.Components("UILabel"))
            if ((c as Behaviour)?.enabled != false)
                Console.WriteLine("label " + EngineHost.PathOf(c.gameObject) + ": " + Text(c, "text"));
        foreach (Component c in EngineHost.Components("UIPanel"))
            Console.WriteLine("panel " + EngineHost.PathOf(c.gameObject));
        foreach (Component c in EngineHost.Components("UIInput"))
            Console.WriteLine("input " + EngineHost.PathOf(c.gameObject) + ": " + Text(c, "value"));
        Console.Out.Flush();
    }
}
