using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game server stand-in in-process on a free loopback port, and the client started as the
    /// Player starts it (the server setting, the scene table, SceneSplash), driven by the Player's own
    /// commands (call, type, show). Frames are stepped by the test; game time runs fast, and real
    /// time passes only while a condition waits for the server.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        public readonly Server Server = new Server().Start(0);

        /// <summary>
        /// A first start: nothing saved.
        /// </summary>
        public Harness()
        {
            EngineHost.Reset();
            PlayerPrefs.DeleteAll();
            Start();
        }

        /// <summary>
        /// A start of the program, as a new process: the engine and the client's singletons fresh,
        /// the PlayerPrefs file kept.
        /// </summary>
        public void Start()
        {
            BemContext.GetInstance().DisconnectSocket();
            EngineHost.Reset();
            typeof(BemContext).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(ServerManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            ((IList)typeof(BaseScene).GetField("mEventQueue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            StaticData.listUnprocessedEvent.Clear();
            RegisterScene.mRegisterMsg = string.Empty;
            CommonPreference.GetInstance().SaveLastConnectedServer("127.0.0.1:" + Server.Port);
            Program.RegisterScenes();
            EngineHost.LoadScene("SceneSplash");
            EngineHost.Step();
        }

        public string Do(string command)
        {
            return Program.Command(command);
        }

        public string Show()
        {
            return Program.Command("show");
        }

        /// <summary>
        /// Steps frames until the condition holds; fails after timeout seconds of real time.
        /// However slow the machine, game time never falls behind the real time that passed (as on
        /// a device): the server's waits are real time, the client's are game time.
        /// </summary>
        public void RunUntil(Func<bool> done, double timeout = 10)
        {
            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            while (!done())
            {
                Assert.True(clock.Elapsed.TotalSeconds < timeout, "timed out; the screen:\n" + Show());
                double now = clock.Elapsed.TotalSeconds;
                int frames = (int)Math.Min(10, Math.Max(1, Math.Ceiling((now - last) * 30)));
                last = now;
                for (int i = 0; i < frames; i++)
                    EngineHost.Step();
                Thread.Sleep(1);
            }
        }

        public string RunUntilShown(string text)
        {
            string shown = null;
            RunUntil(() => (shown = Show()).Contains(text));
            return shown;
        }

        public void RunUntilScene(string scene)
        {
            RunUntil(() => EngineHost.ActiveSceneName == scene);
        }

        /// <summary>
        /// From a first start to the login screen (the config falls back to the saved server).
        /// </summary>
        public void ToLoginScreen()
        {
            RunUntilScene("SceneLogin");
            EngineHost.Step();
        }

        // Logs in a new account of that balance by typing, as a user does, and waits for the lobby.
        public Account LogIn(string name, long balance)
        {
            Account a = AddAccount(name, "secret1", balance);
            ToLoginScreen();
            Do("type TextFieldUsername " + name);
            Do("type TextFieldPassword secret1");
            Do("call LoginScene.ButtonLoginClick");
            RunUntilScene("SceneGames");
            RunUntilShown("label UI Root/Button Info/Label: " + name);
            return a;
        }

        public Account AddAccount(string name, string password, long balance)
        {
            Account a = new Account();
            a.UserName = name;
            a.ScreenName = name;
            a.Password = password;
            a.Balance = balance;
            Server.Accounts[name] = a;
            return a;
        }

        public void Dispose()
        {
            BemContext.GetInstance().DisconnectSocket();
            Server.Stop();
            EngineHost.Reset();
            // What the client received and did not handle stays with this test.
            typeof(BemContext).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
