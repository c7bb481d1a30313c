// Stand-in for the Unity engine: scene loading. A load clears the scene and calls sceneBuilder to build the new one.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Set by the program that plays Unity's part; it builds the scene of the given name.
        public static Action<string> sceneBuilder;

        // The stand-in has no build settings: scenes are numbered in the order they are first loaded.
        static readonly List<string> buildOrder = new List<string>();
        static Scene active;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(buildOrder[sceneBuildIndex]); }

        public static void LoadScene(string sceneName)
        {
            if (!buildOrder.Contains(sceneName)) buildOrder.Add(sceneName);
            active = new Scene(sceneName, buildOrder.IndexOf(sceneName));
            Engine.Clear();
            if (sceneBuilder != null) sceneBuilder(sceneName);
        }
    }
}
