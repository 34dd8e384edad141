// A plain stand-in for the Unity engine: scenes, built by the builders that the start adds, and the
// Text of the UI. Only what the scripts in src/ call, and what the start needs to drive them.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        internal readonly List<GameObject> objects = new List<GameObject>();

        internal Scene(string name) => this.name = name;

        public string name { get; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static Scene active;

        /// <summary>
        /// Host-side: how a scene's objects are made, as the editor holds them.
        /// </summary>
        public static void AddScene(string name, Action build) => builders[name] = build;

        /// <summary>
        /// Drops every object of the loaded scene and builds that scene anew.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            active?.objects.Clear();
            active = new Scene(sceneName);
            builders[sceneName]();
        }

        public static Scene GetActiveScene() => active;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
