// Host side of the Unity stand-in: not Unity API. It does what the engine and the device do around the
// game's scripts: resets the scene and time (as a new app start, statics included), loads the scene that
// the caller built, runs 0.02 s frames, presses keys, taps objects, pauses and resumes the app, runs an
// action on a later frame and makes prefabs (GameObjects that are assets, outside the scene).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        internal const float FrameTime = 0.02f;

        internal struct Pending
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<int, Action>> laters = new List<KeyValuePair<int, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static Dictionary<FieldInfo, object> statics;
        static bool loading;

        internal static System.Random random = new System.Random(0);
        internal static float time;

        internal static int FrameCount { get; private set; }
        internal static string DataPath { get; private set; } = Path.GetTempPath();
        internal static RuntimePlatform Platform { get; private set; } = RuntimePlatform.Android;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; internal set; }

        /// <summary>Exceptions thrown by the game's messages: logged and kept, and the frame goes on, as in Unity.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>
        /// A new app start: the old scene is gone, time is 0, statics of the game's assembly are as at first
        /// start, prefs are read from dataPath. Objects made until the first Frame form the scene, which that
        /// frame loads (Awake and OnEnable, in the order they were made).
        /// </summary>
        public static void Reset(string dataPath, int seed, RuntimePlatform platform = RuntimePlatform.Android)
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            keys.Clear();
            destroys.Clear();
            coroutines.Clear();
            laters.Clear();
            Exceptions.Clear();
            OpenedUrls.Clear();
            Physics2D.contacts.Clear();
            time = 0;
            FrameCount = 0;
            random = new System.Random(seed);
            DataPath = Path.GetFullPath(dataPath);
            Directory.CreateDirectory(DataPath);
            Platform = platform;
            QuitRequested = false;
            AudioListener.pause = false;
            Debug.logger.logEnabled = true;
            PlayerPrefs.Load();
            RestoreStatics();
            loading = true;
        }

        static void RestoreStatics()
        {
            if (statics != null)
            {
                foreach (var pair in statics) pair.Key.SetValue(null, pair.Value);
                return;
            }
            statics = new Dictionary<FieldInfo, object>();
            Assembly game;
            try { game = Assembly.Load("Assembly-CSharp"); }
            catch (FileNotFoundException) { return; }
            foreach (var type in game.GetTypes())
            {
                if (type.ContainsGenericParameters) continue;
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) statics[f] = f.GetValue(null);
            }
        }

        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.asset = true;
            return go;
        }

        public static void Frame()
        {
            if (loading)
            {
                loading = false;
                foreach (var go in objects.ToArray()) ActivateOne(go);
            }
            FrameCount++;
            time += FrameTime;
            foreach (var b in behaviours.ToArray())
            {
                if (!b.started && b.Live)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate and a 0.02 s physics step run exactly once per frame here, whereas Unity
            // runs FixedUpdate zero or more times per rendered frame to hold its fixed timestep.
            SendAll("FixedUpdate");
            Physics2D.Step(FrameTime);
            SendAll("Update");
            foreach (var p in invokes.ToArray())
            {
                if (p.due > time + 1e-4f) continue;
                invokes.Remove(p);
                if (p.owner) Send(p.owner, p.method);
            }
            foreach (var c in coroutines.ToArray())
                if (!c.atEndOfFrame) Step(c);
            foreach (var l in laters.ToArray())
            {
                if (l.Key > FrameCount) continue;
                laters.Remove(l);
                l.Value();
            }
            foreach (var c in coroutines.ToArray())
                if (c.atEndOfFrame) Step(c);
            for (int i = 0; i < destroys.Count; i++)
            {
                if (destroys[i].Value > time + 1e-4f) continue;
                var obj = destroys[i].Key;
                destroys.RemoveAt(i--);
                DestroyNow(obj);
            }
        }

        /// <summary>Runs frames for the given seconds of game time; stops early once the app has quit.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>The key is down for one frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
            Frame();
            keys.Remove(key);
        }

        /// <summary>A left-button pointer-down on the object; false when it is not on screen.</summary>
        public static bool Tap(GameObject go)
        {
            if (!go || !go.InScene || !go.activeInHierarchy) return false;
            var data = new PointerEventData { button = PointerEventData.InputButton.Left };
            foreach (var c in go.components.ToArray())
                if (c is IPointerDownHandler h && !c.destroyed) h.OnPointerDown(data);
            return true;
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in behaviours.ToArray())
                if (b.Live) Send(b, "OnApplicationPause", paused);
        }

        public static void Later(Action action, int frames = 1)
        {
            laters.Add(new KeyValuePair<int, Action>(FrameCount + frames, action));
        }

        static void SendAll(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.Live) Send(b, message);
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            var type = target.GetType();
            string key = type.FullName + "." + message + "/" + args.Length;
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = type; method == null && t != null && t != typeof(object); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == message && m.GetParameters().Length == args.Length) { method = m; break; }
                methods[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }

        /// <summary>Sends Awake/OnEnable or OnDisable to the object's tree after a change of activation.</summary>
        internal static void Activate(GameObject go)
        {
            ActivateOne(go);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        static void ActivateOne(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                // Awake waits here until the behaviour is both enabled and in an active hierarchy;
                // Unity calls Awake on a disabled script once its GameObject is active.
                bool live = !loading && b.isActiveAndEnabled;
                if (live && !b.enabledNow)
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                        if (!b.isActiveAndEnabled) continue;
                    }
                    b.enabledNow = true;
                    Send(b, "OnEnable");
                }
                else if (!live && b.enabledNow)
                {
                    b.enabledNow = false;
                    Send(b, "OnDisable");
                }
            }
        }

        internal static void Step(Coroutine c)
        {
            coroutines.Remove(c);
            // Disabling the component alone ends its coroutine here, while Unity stops coroutines
            // only when the GameObject is deactivated or the behaviour destroyed.
            if (!c.owner || !c.owner.isActiveAndEnabled || !c.routine.MoveNext()) return;
            // Any yielded value other than WaitForEndOfFrame resumes on the next frame here, while
            // Unity honours waits such as WaitForSeconds.
            c.atEndOfFrame = c.routine.Current is WaitForEndOfFrame;
            coroutines.Add(c);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                EndTree(go);
                go.transform.SetParent(null, false);
            }
            else if (obj is Component c)
            {
                End(c);
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        static void EndTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) End(c);
            foreach (Transform child in go.transform.children.ToArray()) EndTree(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void End(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.enabledNow)
                {
                    b.enabledNow = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }
    }
}
