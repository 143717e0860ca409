// Stand-in for Unity's engine (UnityEngine): EngineHost, the host's side of the player (not Unity API): the build's
// scenes and their loading, prefabs, and the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float frameTime = 1f / 30;

        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static bool inFrame;
        static int pendingLoad = -1;
        internal static Scene activeScene;
        internal static int sceneCount { get { return scenes.Count; } }

        // Build order is the order of the calls.
        public static void AddScene(string name, Action layout) { scenes.Add(new KeyValuePair<string, Action>(name, layout)); }
        public static void ClearScenes() { scenes.Clear(); }

        internal static int IndexOf(string name) { return scenes.FindIndex(s => s.Key == name); }

        // SceneManager.LoadScene: at the end of the current frame, or at once outside a frame.
        internal static void RequestLoad(int index)
        {
            if (inFrame) pendingLoad = index;
            else LoadScene(index);
        }

        public static void LoadScene(string name) { LoadScene(IndexOf(name)); }

        // Destroys the current scene's objects, lays out the new scene with messages held back, then gives each
        // component of an active object Awake and OnEnable in creation order. Start comes before the first Update.
        public static void LoadScene(int index)
        {
            Action layout = scenes[index].Value;
            foreach (Object o in Object.live.ToArray())
            {
                GameObject g = o as GameObject;
                if (g != null && !g.destroyed && !g.prefab) g.Kill();
            }
            Object.live.RemoveAll(o => o.destroyed);
            activeScene = new Scene { name = scenes[index].Key, buildIndex = index };
            GameObject.Build(layout);
        }

        // The hierarchy becomes a prefab: in no scene, no messages, skipped by FindObjectsOfType. Its
        // Instantiate copies are scene objects.
        public static void MakePrefab(GameObject go) { go.isPrefab = true; }

        public static void Frame()
        {
            inFrame = true;
            Input.NextFrame();
            Time.Advance(frameTime);
            Object[] all = Object.live.ToArray();
            foreach (Object o in all)
            {
                MonoBehaviour m = o as MonoBehaviour;
                if (m != null && !m.started && m.enabled && Alive(m)) { m.started = true; MonoBehaviour.Send(m, "Start"); }
            }
            foreach (Object o in all)
            {
                MonoBehaviour m = o as MonoBehaviour;
                if (m != null && m.started && m.enabled && Alive(m)) MonoBehaviour.Send(m, "Update");
            }
            Coroutine.StepAll();
            foreach (Object o in all)
            {
                Component c = o as Component;
                if (c != null && Alive(c)) c.EngineFrame();
            }
            Physics.StepTriggers();
            Object.DestroyDue();
            inFrame = false;
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                LoadScene(index);
            }
        }

        // Frames for that many (unscaled) seconds.
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / frameTime);
            for (int i = 0; i < n; i++) Frame();
        }

        static bool Alive(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.prefab; }
    }
}
