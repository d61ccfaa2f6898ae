using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Game.Tests
{
    // Points the engine stand-in's PlayerPrefs at a file of this test run, never the user's own, and
    // leaves WWW's URLs as the code writes them (the J2 test maps the config URL itself).
    static class TestEnvironment
    {
        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json"));
            Environment.SetEnvironmentVariable("UNITY_URL_MAP", null);
        }
    }
}
