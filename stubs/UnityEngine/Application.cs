// Part of the Unity engine stand-in: Application, Screen, SystemInfo, QualitySettings and their enums.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11
    }

    [Flags]
    public enum UserAuthorization
    {
        WebCam = 1,
        Microphone = 2
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone
        {
            get { return true; }
        }
    }

    public static class Application
    {
        // The build's own version, as the scripts show it ("Phiên bản 4.3.81").
        public static string version
        {
            get { return "4.3.81"; }
        }

        /// <summary>
        /// Always Android in this stub, whatever the host; Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        // UNITY_PERSISTENT_DATA_PATH, else a folder in the user's home.
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-game");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string loadedLevelName
        {
            get { return Engine.ActiveSceneName; }
        }

        public static void LoadLevel(string name)
        {
            Engine.LoadScene(name);
        }

        /// <summary>
        /// Only logs the address; Unity's Application.OpenURL opens it on the device.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// Only logs and raises a flag for the host to read; Unity's Application.Quit ends the
        /// player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        // No camera or microphone on this device: the request is answered at once and refused.
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            return new AsyncOperation();
        }

        public static bool HasUserAuthorization(UserAuthorization mode)
        {
            return false;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Screen.width and Screen.height are fixed at 1280 by 720 in this stub; Unity gives the
        /// current resolution of the device's screen.
        /// </summary>
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class SystemInfo
    {
        // UNITY_DEVICE_ID, else made up from the machine and user names, the same on every start.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID");
                if (!string.IsNullOrEmpty(id))
                    return id;
                byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }
    }
}
