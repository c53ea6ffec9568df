// Stand-in for the Unity player loop: the one entry point (Engine.Frame) that the host calls to run a frame,
// the MonoBehaviour messages, invokes, coroutines, triggers, animators and tweens, and the scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> mObjects = new List<GameObject>();
        internal static List<Coroutine> mCoroutines = new List<Coroutine>();
        static List<(float at, Action act)> mTimers = new List<(float, Action)>();
        static Dictionary<string, Action> mScenes = new Dictionary<string, Action>();
        internal static string mPendingScene;
        public static string mSceneName;
        internal static int mFrame;

        internal static IEnumerable<GameObject> Live() { return mObjects.Where(g => !g.mDestroyed && !g.mAsset).ToArray(); }

        // The scene's active objects, for the host to show.
        public static GameObject[] Objects() { return Live().Where(g => g.activeInHierarchy).ToArray(); }

        // The host registers what builds each scene's objects (Unity's scene files).
        public static void RegisterScene(string name, Action loader) { mScenes[name] = loader; }

        // Marks a host-built object as an asset (a prefab): out of the scene, never awake, only copied.
        public static GameObject Asset(GameObject go)
        {
            Hierarchy.Walk(go.transform, t => t.gameObject.mAsset = true);
            return go;
        }

        public static void Frame(float dt)
        {
            mFrame++;
            // Each frame runs FixedUpdate exactly once with this frame's deltaTime, unlike Unity,
            // which runs it zero or more times per frame on a fixed timestep.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours<MonoBehaviour>())
                if (!b.mStarted && b.Live) { b.mStarted = true; Messages.Send(b, "Start"); }
            foreach (MonoBehaviour b in Behaviours<MonoBehaviour>()) if (b.Live) Send(b, "FixedUpdate");
            Physics.CheckTriggers();
            foreach (MonoBehaviour b in Behaviours<MonoBehaviour>()) if (b.Live && b.mStarted) Send(b, "Update");
            foreach (Coroutine co in mCoroutines.ToArray()) if (Ready(co)) Step(co);
            mCoroutines.RemoveAll(c => c.mDone);
            foreach (Behaviour b in Behaviours<Behaviour>()) if (b.Live) b.Tick();
            iTween.Tick();
            foreach (var t in mTimers.Where(t => t.at <= Time.time).ToArray()) { mTimers.Remove(t); Guard(t.act); }
            if (mPendingScene != null) LoadPending();
        }

        // Runs frames for the given seconds of unscaled time.
        public static void Run(float seconds, float dt)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }

        static IEnumerable<T> Behaviours<T>() where T : Behaviour
        {
            return Live().SelectMany(g => g.mComponents.OfType<T>()).ToArray();
        }

        static void Send(Component c, string msg) { Guard(() => Messages.Send(c, msg)); }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogError((e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).ToString()); }
        }

        internal static void Later(float t, Action act) { mTimers.Add((Time.time + t, act)); }

        // Awake when first active, OnEnable/OnDisable on changes, for the object and its children.
        internal static void Refresh(GameObject go)
        {
            if (go.mAsset) return;
            Hierarchy.Walk(go.transform, t =>
            {
                foreach (Component c in t.gameObject.mComponents.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b.mDestroyed) continue;
                    if (!b.mAwoken && t.gameObject.activeInHierarchy) { b.mAwoken = true; Send(b, "Awake"); }
                    if (b.Live && !b.mEnabledSent) { b.mEnabledSent = true; Send(b, "OnEnable"); }
                    else if (!b.Live && b.mEnabledSent) { b.mEnabledSent = false; Send(b, "OnDisable"); }
                }
            });
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                Hierarchy.Walk(go.transform, t =>
                {
                    foreach (Component c in t.gameObject.mComponents) DestroyComponent(c);
                    t.gameObject.mDestroyed = true;
                });
                if (go.transform.parent != null) go.transform.parent.mChildren.Remove(go.transform);
                mObjects.RemoveAll(g => g.mDestroyed);
            }
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.mComponents.Remove(c); }
            else obj.mDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.mEnabledSent) { b.mEnabledSent = false; Send(b, "OnDisable"); }
                if (b.mAwoken) Send(b, "OnDestroy");
            }
            c.mDestroyed = true;
        }

        internal static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.mOwner.mDestroyed || !co.mOwner.gameObject.activeInHierarchy) { co.mDone = true; return; }
                IEnumerator e = co.mStack.Peek();
                bool more = false;
                Guard(() => more = e.MoveNext());
                if (!more)
                {
                    co.mStack.Pop();
                    if (co.mStack.Count == 0) { co.mDone = true; return; }
                    continue;
                }
                if (e.Current is IEnumerator inner) { co.mStack.Push(inner); continue; }
                co.mWait = e.Current;
                co.mFrame = mFrame;
                if (co.mWait is WaitForSeconds w) co.mWaitUntil = Time.time + w.mSeconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.mDone) return false;
            if (co.mWait is WaitForSeconds) return Time.time >= co.mWaitUntil;
            if (co.mWait is Coroutine inner) return inner.mDone;
            // Any other yielded value, null included, resumes on the next frame; Unity does this
            // for null but resumes WaitForEndOfFrame later in the same frame and
            // WaitForFixedUpdate after the physics step.
            return co.mFrame < mFrame;
        }

        static void LoadPending()
        {
            string name = mPendingScene;
            mPendingScene = null;
            foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.mKeep)) DestroyNow(g);
            mSceneName = name;
            if (mScenes.TryGetValue(name, out Action loader)) loader();
            else Debug.LogError("Scene '" + name + "' couldn't be loaded: the host registered no such scene.");
        }

        // Back to an empty world (a new process, as a test needs it).
        public static void Reset()
        {
            foreach (GameObject g in Live().Where(g => g.transform.parent == null)) DestroyNow(g);
            mObjects.Clear(); mCoroutines.Clear(); mTimers.Clear(); mScenes.Clear();
            mPendingScene = null; mSceneName = null;
            iTween.Clear();
            Resources.Clear();
            Input.Clear();
            Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float time;
    }
}
