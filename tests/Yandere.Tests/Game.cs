using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Yandere.Tests
{
    // Starts the game the way the example does: the scene is loaded through the scene manager, then frames run.
    // Saved records go to a folder of this test run.
    static class Game
    {
        static Game()
        {
            Environment.SetEnvironmentVariable("YANDERE_SAVE_DIR", Path.Combine(Path.GetTempPath(), "yandere-tests-" + Guid.NewGuid().ToString("N")));
        }

        public static Main Start()
        {
            Engine.Reset();
            UnityEngine.Random.InitState(1);   // the same rolls every run, so a test sees the same game
            SceneManager.sceneBuilder = name => Engine.Load(() => SceneBuilder.Build(name));
            SceneManager.LoadScene(SceneBuilder.FirstScene);
            Engine.Step();
            return GameObject.Find("/Main").GetComponent<Main>();
        }

        // Runs frames until done or the time is over, and gathers what the given characters say.
        public static List<string> Run(float seconds, Func<bool> done, params Character[] who)
        {
            var said = new List<string>();
            for (float t = 0f; t < seconds && !done(); t += 0.02f)
            {
                Engine.Step();
                foreach (var c in who) if (c.fukidasi && c.fukidasi.text != string.Empty && !said.Contains(c.fukidasi.text)) said.Add(c.fukidasi.text);
            }
            return said;
        }
    }
}
