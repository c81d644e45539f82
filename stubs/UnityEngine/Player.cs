// Stand-in for Unity's player itself: what the engine does for a game, offered to the host and the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Player
    {
        // Forgets scenes, objects, time, input, log and the quit flag; PlayerPrefs go back to memory.
        public static void Reset()
        {
            Engine.Reset();
            PlayerPrefs.UseMemory();
        }

        // The first registered scene is level 0.
        public static void RegisterScene(string name, Action build)
        {
            Engine.scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // Loads at once: destroys what DontDestroyOnLoad does not keep, runs the builder, then Awake/OnEnable.
        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }

        public static void LoadLevel(int index)
        {
            string name = Engine.SceneName(index);
            if (name == null)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.LoadLevel(name);
        }

        // Objects made inside are prefabs: outside the scene, never awakened or updated.
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            Engine.prefabDepth++;
            try
            {
                return build();
            }
            finally
            {
                Engine.prefabDepth--;
            }
        }

        // One frame of 0.02 s real time.
        public static void Frame()
        {
            Engine.Frame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Engine.FrameSeconds);
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame();
            }
        }

        // Touch 0 as seen from the next frame on.
        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            Input.SetTouch(position, phase);
        }

        public static void ClearTouch()
        {
            Input.ClearTouch();
        }

        // Input.GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        // OnApplicationPause(paused) to every behaviour on active objects.
        public static void Pause(bool paused)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.awoken)
                    {
                        Engine.SendMessage(mb, "OnApplicationPause", paused);
                    }
                }
            }
        }

        // Runs at the start of the next frame (may be called from any thread).
        public static void Later(Action action)
        {
            lock (Engine.later)
            {
                Engine.later.Add(action);
            }
        }

        public static bool QuitRequested
        {
            get { return Engine.quitRequested; }
        }

        public static List<string> Log
        {
            get { return Engine.log; }
        }

        // Live scene objects (kept ones included) in creation order; no prefabs.
        public static IEnumerable<GameObject> Objects
        {
            get { return Engine.objects.ToArray(); }
        }
    }
}
