// Stand-in for the Unity engine: facts about the running program and the old level loading calls.
using System;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        // English, unless the environment variable YANDERE_LANGUAGE names another language (e.g. Japanese).
        public static SystemLanguage systemLanguage
        {
            get
            {
                return Enum.TryParse(Environment.GetEnvironmentVariable("YANDERE_LANGUAGE"), true, out SystemLanguage language)
                    ? language : SystemLanguage.English;
            }
        }

        public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }

        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
    }
}
