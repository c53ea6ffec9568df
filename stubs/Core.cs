// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour and its messages, coroutines, Invoke). Plain: only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string mName;
        internal bool mDestroyed;

        public virtual string name { get { return mName; } set { mName = value; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.mDestroyed, bNull = (object)b == null || b.mDestroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && this == null); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives only the name, unlike Unity, which adds the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Hierarchy.Copy(go);
            if (original is Component c) return Hierarchy.Copy(c.gameObject).GetComponent(c.GetType());
            // Any other object comes back as the same instance, unlike Unity, which makes a new
            // copy of it.
            return original;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
            Engine.Later(t, () => Engine.DestroyNow(obj));
        }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
            if (go != null) go.transform.root.gameObject.mKeep = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mActive = true;
        internal bool mKeep;
        internal bool mAsset;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.mObjects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)mComponents[0]; } }
        public bool activeSelf { get { return mActive; } }
        public bool activeInHierarchy
        {
            get { return mActive && !mDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            mActive = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            c.name = name;
            mComponents.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return mComponents.FirstOrDefault(c => !c.mDestroyed && type.IsInstanceOfType(c)); }
        public Component GetComponent(string type) { return mComponents.FirstOrDefault(c => !c.mDestroyed && c.GetType().Name == type); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            Hierarchy.Walk(transform, t => { if (t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.mComponents.Where(c => !c.mDestroyed).OfType<T>()); });
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(g => g.activeInHierarchy && (g.name == name || Hierarchy.Path(g.transform).EndsWith("/" + name.TrimStart('/'))));
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
        public override string name { get { return mGameObject == null ? base.name : mGameObject.name; } set { if (mGameObject == null) base.name = value; else mGameObject.name = value; } }
        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public Component GetComponent(string type) { return mGameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }

        // Sends a message (an animation event) to the components that have such a method.
        internal void SendMessage(string method)
        {
            foreach (Component c in mGameObject.mComponents.ToArray())
            {
                MethodInfo m = Messages.Find(c.GetType(), method);
                // Only methods without parameters are called, and a component lacking the method
                // is passed over silently, unlike Unity's SendMessage, which by default logs an
                // error when no receiver has it.
                if (m != null && m.GetParameters().Length == 0) m.Invoke(c, null);
            }
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;
        public bool enabled { get { return mEnabled; } set { if (mEnabled == value) return; mEnabled = value; Engine.Refresh(gameObject); } }
        internal bool Live { get { return mEnabled && !mDestroyed && gameObject.activeInHierarchy && !gameObject.mAsset; } }
        internal virtual void Tick() { }
    }

    public class Coroutine
    {
        internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal MonoBehaviour mOwner;
        internal bool mDone;
        internal object mWait;
        internal float mWaitUntil;
        internal int mFrame;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted, mEnabledSent;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { mOwner = this };
            co.mStack.Push(routine);
            Engine.mCoroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        // An invoke runs unless CancelInvoke(name) came after it was asked for.
        Dictionary<string, int> mCancels = new Dictionary<string, int>();
        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            int cancels = mCancels.GetValueOrDefault(methodName);
            Engine.Later(time, () => { if (!mDestroyed && m != null && cancels == mCancels.GetValueOrDefault(methodName)) m.Invoke(this, null); });
        }
        public void CancelInvoke(string methodName) { mCancels[methodName] = mCancels.GetValueOrDefault(methodName) + 1; }
    }

    // Finds the message methods (public or private) that a script declares, as Unity does by name.
    internal static class Messages
    {
        static Dictionary<(Type, string), MethodInfo> mCache = new Dictionary<(Type, string), MethodInfo>();
        public static MethodInfo Find(Type t, string name)
        {
            if (mCache.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
            return mCache[(t, name)] = m;
        }
        public static void Send(Component c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return;
            object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
        }
    }

    public class Transform : Component
    {
        Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return mParent; } set { SetParent(value); } }
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            if (mParent != null) mParent.mChildren.Remove(this);
            mParent = p;
            if (p != null) p.mChildren.Add(this);
            position = pos;
            Engine.Refresh(gameObject);
        }
        internal void SetParentLocal(Transform p) { mParent = p; if (p != null) p.mChildren.Add(this); }

        public Transform root { get { return mParent == null ? this : mParent.root; } }
        public Vector3 position
        {
            // Adds only the parent's position, ignoring its rotation and scale, unlike Unity,
            // where a child's world position turns and scales with the parent; a child at local
            // (1,0,0) under a parent at (5,0,0) is at (6,0,0) here whatever the parent's rotation.
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }
        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            // Stores the value as the local rotation, unlike Unity, which takes the parent's
            // rotation out first, so under a rotated parent reading rotation back gives a
            // different value.
            set { localRotation = value; }
        }
        /// <summary>
        /// Both reading and writing work on the local rotation, unlike Unity, where eulerAngles is
        /// the world rotation.
        /// </summary>
        public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.mChildren.FirstOrDefault(c => c.name == part && !c.mDestroyed);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        /// <summary>
        /// Adds the offset straight to localPosition, unlike Unity, which by default moves along
        /// the object's own rotated axes.
        /// </summary>
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
    }

    // Copies a hierarchy with its components; references inside it are pointed at the copies.
    internal static class Hierarchy
    {
        public static void Walk(Transform t, Action<Transform> f) { f(t); foreach (Transform c in t.mChildren.ToArray()) Walk(c, f); }

        public static string Path(Transform t) { return t.parent == null ? "/" + t.name : Path(t.parent) + "/" + t.name; }

        public static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component src && !(src is Transform)) CopyFields(src, (Component)kv.Value, map);
            foreach (Object o in map.Values) if (o is Animator a) a.Reset();
            Engine.Refresh(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject c = new GameObject(g.name) { tag = g.tag, layer = g.layer, mActive = g.mActive };
            c.mComponents.Clear();
            map[g] = c;
            foreach (Component comp in g.mComponents)
            {
                Component n = (Component)Activator.CreateInstance(comp.GetType(), true);
                n.mGameObject = c;
                c.mComponents.Add(n);
                map[comp] = n;
            }
            Transform t = g.transform, nt = c.transform;
            nt.localPosition = t.localPosition; nt.localRotation = t.localRotation; nt.localScale = t.localScale;
            nt.SetParentLocal(parent);
            foreach (Transform child in t.mChildren) if (!child.mDestroyed) CopyTree(child.gameObject, nt, map);
            return c;
        }

        // Unity copies serialized fields: the public ones and those marked [SerializeField].
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
            {
                Array a = (Array)arr.Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) l.Add(Remap(e, map));
                return l;
            }
            // Other values, such as an int array, a list of strings or a serializable class, are
            // handed over as the same reference, so original and copy share them, unlike Unity,
            // which gives the copy its own copy of the serialized data.
            return v;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
