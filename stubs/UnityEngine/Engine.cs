// Stand-in for Unity 4's player loop (internal): object registry, messages, Invoke, coroutines, destroys, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Engine
    {
        public class PendingDestroy
        {
            public Object target;
            public double time;
        }

        public class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public double time;
            public float repeat;
        }

        public const float FrameSeconds = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<Camera> cameras = new List<Camera>();
        public static readonly List<Collider> colliders = new List<Collider>();
        public static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        public static readonly List<Invocation> invokes = new List<Invocation>();
        public static readonly List<Coroutine> coroutines = new List<Coroutine>();
        public static readonly List<Action> later = new List<Action>();
        public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        public static readonly List<string> log = new List<string>();
        public static double time;
        public static double realtime;
        public static int frameCount;
        public static int buildDepth;
        public static int prefabDepth;
        public static bool quitRequested;
        public static string pendingLoad;
        public static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            cameras.Clear();
            colliders.Clear();
            destroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            lock (later)
            {
                later.Clear();
            }
            scenes.Clear();
            lock (log)
            {
                log.Clear();
            }
            Physics.Reset();
            time = 0;
            realtime = 0;
            frameCount = 0;
            buildDepth = 0;
            prefabDepth = 0;
            quitRequested = false;
            pendingLoad = null;
            pendingOps.Clear();
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            Application.loadedLevelName = "";
            Application.loadedLevel = -1;
            Input.Reset();
        }

        public static void Write(string line)
        {
            Console.WriteLine(line);
            lock (log)
            {
                log.Add(line);
            }
        }

        // ---- registry and activation ----

        public static void Register(GameObject go)
        {
            if (prefabDepth > 0)
            {
                go.isPrefab = true;
            }
            else
            {
                objects.Add(go);
            }
        }

        public static void RegisterComponent(Component c)
        {
            if (c.owner.isPrefab)
            {
                return;
            }
            if (c is Camera)
            {
                cameras.Add((Camera)c);
            }
            if (c is Collider)
            {
                colliders.Add((Collider)c);
            }
        }

        static bool Live(GameObject go)
        {
            return !go.isPrefab && !go.destroyed && buildDepth == 0;
        }

        // Awake (then OnEnable) of one behaviour, when its object is live and active.
        public static void Activate(GameObject go, MonoBehaviour mb)
        {
            if (!Live(go) || mb.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                SendMessage(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && !mb.destroyed && go.activeInHierarchy)
            {
                mb.enableSent = true;
                SendMessage(mb, "OnEnable");
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Activate(go, mb);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                {
                    continue;
                }
                StopCoroutines(mb);
                if (mb.enableSent)
                {
                    mb.enableSent = false;
                    SendMessage(mb, "OnDisable");
                }
            }
        }

        static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            var stack = new Stack<Transform>();
            stack.Push(root.transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                list.Add(t.gameObject);
                for (int i = t.children.Count - 1; i >= 0; i--)
                {
                    stack.Push(t.children[i]);
                }
            }
            return list;
        }

        public static void ActivateTree(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                if (go.activeInHierarchy)
                {
                    Activate(go);
                }
            }
        }

        public static void ActivateAll()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    Activate(go);
                }
            }
        }

        // Applies a change (active flag or parent) and sends OnEnable/OnDisable to what changed state.
        public static void ChangeActive(GameObject root, Action change)
        {
            List<GameObject> tree = Subtree(root);
            var before = new HashSet<GameObject>();
            foreach (GameObject go in tree)
            {
                if (go.activeInHierarchy)
                {
                    before.Add(go);
                }
            }
            change();
            foreach (GameObject go in tree)
            {
                bool now = go.activeInHierarchy;
                bool was = before.Contains(go);
                if (was && !now)
                {
                    Deactivate(go);
                }
                else if (!was && now)
                {
                    Activate(go);
                }
            }
        }

        public static void EnabledChanged(MonoBehaviour mb)
        {
            GameObject go = mb.owner;
            if (go == null || !Live(go) || mb.destroyed || !go.activeInHierarchy || !mb.awoken)
            {
                return;
            }
            if (mb.enabled && !mb.enableSent)
            {
                mb.enableSent = true;
                SendMessage(mb, "OnEnable");
            }
            else if (!mb.enabled && mb.enableSent)
            {
                mb.enableSent = false;
                SendMessage(mb, "OnDisable");
            }
        }

        // ---- messages ----

        // Most derived declaration first, any access level; a method with `parameters` parameters is
        // preferred, one without parameters is accepted.
        public static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null && t != typeof(object); t = t.BaseType)
            {
                MethodInfo fallback = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == parameters)
                    {
                        found = m;
                        break;
                    }
                    if (count == 0)
                    {
                        fallback = m;
                    }
                }
                if (found == null)
                {
                    found = fallback;
                }
            }
            methodCache[key] = found;
            return found;
        }

        public static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return null;
        }

        public static void LogException(Exception e)
        {
            Write("Error: " + e);
        }

        public static void SendMessage(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null)
            {
                return;
            }
            object result = Call(mb, m, args);
            IEnumerator routine = result as IEnumerator;
            if (routine != null)
            {
                StartCoroutine(mb, routine, null);
            }
        }

        // ---- Invoke ----

        public static void AddInvoke(MonoBehaviour mb, string name, float delay, float repeat)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null || m.GetParameters().Length != 0)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = mb, name = name, method = m, time = time + delay, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i))
                {
                    continue;
                }
                if (i.owner.destroyed)
                {
                    invokes.Remove(i);
                    continue;
                }
                if (i.time > time + 1e-5)
                {
                    continue;
                }
                if (i.repeat > 0f)
                {
                    i.time += i.repeat;
                }
                else
                {
                    invokes.Remove(i);
                }
                Call(i.owner, i.method, null);
            }
        }

        // ---- coroutines ----

        public static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null)
            {
                return null;
            }
            if (mb.owner != null && !mb.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine, methodName = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more || c.finished)
            {
                c.finished = true;
                coroutines.Remove(c);
                return;
            }
            c.waitFor = c.routine.Current;
            c.waitFrame = frameCount;
            WaitForSeconds w = c.waitFor as WaitForSeconds;
            if (w != null)
            {
                c.waitUntil = time + w.seconds;
            }
        }

        public static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)mb)
                {
                    c.finished = true;
                }
            }
            coroutines.RemoveAll(c => c.finished);
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waitFor;
            if (w is WaitForEndOfFrame)
            {
                return false;
            }
            if (frameCount <= c.waitFrame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return time + 1e-5 >= c.waitUntil;
            }
            if (w is WWW)
            {
                return ((WWW)w).Finish();
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).finished;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.finished || c.owner.destroyed)
                {
                    c.finished = true;
                    continue;
                }
                bool ready = endOfFrame ? c.waitFor is WaitForEndOfFrame : Ready(c);
                if (ready)
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.finished);
        }

        // ---- destroys ----

        public static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = Subtree(go);
                if (go.activeInHierarchy)
                {
                    foreach (GameObject node in tree)
                    {
                        Deactivate(node);
                    }
                }
                foreach (GameObject node in tree)
                {
                    foreach (Component c in node.components)
                    {
                        Forget(c);
                    }
                    node.destroyed = true;
                    objects.Remove(node);
                }
                Transform parent = go.transform.parentTransform;
                if (parent != null)
                {
                    parent.children.Remove(go.transform);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    return;
                }
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null && mb.enableSent)
                {
                    mb.enableSent = false;
                    SendMessage(mb, "OnDisable");
                }
                Forget(comp);
                comp.owner.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == (object)mb);
            }
            if (c is Camera)
            {
                cameras.Remove((Camera)c);
            }
            if (c is Collider)
            {
                colliders.Remove((Collider)c);
            }
        }

        static void RunDestroys()
        {
            foreach (PendingDestroy d in destroys.ToArray())
            {
                if (d.time <= time + 1e-5)
                {
                    destroys.Remove(d);
                    DestroyNow(d.target);
                }
            }
        }

        // ---- scenes ----

        public static void LoadLevel(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentTransform == null && !go.kept)
                {
                    DestroyNow(go);
                }
            }
            destroys.RemoveAll(d => d.target.destroyed);
            Application.loadedLevelName = name;
            Application.loadedLevel = index;
            buildDepth++;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                buildDepth--;
            }
            if (buildDepth == 0)
            {
                ActivateAll();
            }
        }

        public static string SceneName(int index)
        {
            return index >= 0 && index < scenes.Count ? scenes[index].Key : null;
        }

        // ---- the frame ----

        static void ForEachBehaviour(Action<MonoBehaviour> action, bool needStarted)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed || !mb.enabled || !go.activeInHierarchy || go.destroyed)
                    {
                        continue;
                    }
                    if (needStarted && !mb.started)
                    {
                        continue;
                    }
                    action(mb);
                }
            }
        }

        // A behaviour whose object is destroyed before its first frame (a duplicate singleton that
        // destroys itself in Awake) gets no Start, as in the engine.
        static bool DestroyDue(MonoBehaviour mb)
        {
            return destroys.Exists(d => d.time <= time
                && (ReferenceEquals(d.target, mb) || ReferenceEquals(d.target, mb.gameObject)));
        }

        public static void Frame()
        {
            frameCount++;
            realtime += FrameSeconds;
            Time.deltaTime = FrameSeconds * Time.timeScale;
            // Game time grows by a fixed 0.02 s times timeScale per frame, and realtime by a fixed
            // 0.02 s; Unity measures real elapsed time, so its frame lengths vary.
            time += 0.02 * Time.timeScale;
            Input.NextFrame();

            Action[] actions;
            lock (later)
            {
                actions = later.ToArray();
                later.Clear();
            }
            foreach (Action a in actions)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }

            ForEachBehaviour(mb =>
            {
                if (!mb.started && mb.awoken && !DestroyDue(mb))
                {
                    mb.started = true;
                    SendMessage(mb, "Start");
                }
            }, false);
            // FixedUpdate runs exactly once per frame here when timeScale is above zero; Unity
            // runs as many fixed steps as elapsed time calls for, possibly none.
            if (Time.timeScale > 0f)
            {
                ForEachBehaviour(mb => SendMessage(mb, "FixedUpdate"), true);
            }
            Physics.Step();
            ForEachBehaviour(mb => SendMessage(mb, "Update"), true);
            RunInvokes();
            RunCoroutines(false);
            ForEachBehaviour(mb => SendMessage(mb, "LateUpdate"), true);
            RunCoroutines(true);
            RunDestroys();

            // A level requested through LoadLevelAsync loads in full at the end of this frame, and
            // its operations complete at once; Unity loads it in the background over several
            // frames.
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                LoadLevel(name);
                foreach (AsyncOperation op in pendingOps)
                {
                    op.Complete();
                }
                pendingOps.Clear();
            }
        }
    }
}
