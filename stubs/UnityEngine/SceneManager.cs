// Stand-in for the game engine's SceneManager (UnityEngine.SceneManagement): scenes by name, each
// built by a function the start registers. LoadScene destroys every object and builds the scene again
// at the end of the frame; static state stays.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static string _pending;
        private static Scene _active;

        public static void Register(string name, Action build) => _scenes[name] = build;

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string name)
        {
            if (!_scenes.ContainsKey(name)) throw new ArgumentException("No scene named " + name);
            _pending = name;
        }

        internal static void LoadPending()
        {
            if (_pending == null) return;
            string name = _pending;
            _pending = null;
            Engine.DestroyAll();
            Physics.Reset();
            Engine.loading = true;
            try
            {
                _scenes[name]();
                _active = new Scene { name = name };
            }
            finally
            {
                Engine.EndLoad();
            }
        }
    }
}
