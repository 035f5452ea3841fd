// Stand-in for Unity: the little the host does for the scripts (frames, time, keys). It simulates no physics.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The host's side: runs frames over the scene and clears it.</summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static int frames;

        /// <summary>Runs the game loop for that much game time, one fixed step a frame.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)System.Math.Round(seconds / Step); n > 0; n--)
                Frame();
        }

        static void Frame()
        {
            foreach (MonoBehaviour b in Live()) b.Begin();
            foreach (MonoBehaviour b in Live()) MonoBehaviour.Call(b, "FixedUpdate");
            foreach (MonoBehaviour b in Live()) MonoBehaviour.Call(b, "Update");
            foreach (MonoBehaviour b in Live()) b.ResumeDue();
            foreach (MonoBehaviour b in Live()) MonoBehaviour.Call(b, "LateUpdate");
            Input.EndFrame();
            frames++;
            Time.time = frames * Step;
        }

        /// <summary>The enabled behaviours of active objects.</summary>
        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject o in objects.ToArray())
                if (o.activeInHierarchy)
                    foreach (Component c in o.components.ToArray())
                        if (c is MonoBehaviour b && b.enabled)
                            live.Add(b);
            return live;
        }

        /// <summary>Empties the scene and sets time and keys back to the start.</summary>
        public static void Clear()
        {
            objects.Clear();
            frames = 0;
            Time.time = 0;
            Input.EndFrame();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => Engine.Step;
    }

    public enum KeyCode { Space, C, Z, UpArrow, RightArrow, LeftArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>For the host: the key goes down before the next frame.</summary>
        public static void Press(KeyCode key) => down.Add(key);

        /// <summary>For the host: the key comes up before the next frame.</summary>
        public static void Release(KeyCode key) => up.Add(key);

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }
}
