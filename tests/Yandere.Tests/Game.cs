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

        // Walks the player with the left stick (read against the camera, as the game does) until it is that near the spot
        // on the ground's plan.
        public static void WalkTo(Character player, Vector3 spot, float near)
        {
            for (int i = 0; i < 5000; i++)
            {
                Vector3 way = spot - player.transform.position;
                way.y = 0f;
                if (way.magnitude <= near) break;
                way = way.normalized;
                Input.SetAxis("Horizontal", Vector3.Dot(way, player.cameraTransform.right));
                Input.SetAxis("Vertical", Vector3.Dot(way, player.cameraTransform.forward));
                Engine.Step(0.02f);
            }
            Input.SetAxis("Horizontal", 0f);
            Input.SetAxis("Vertical", 0f);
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
