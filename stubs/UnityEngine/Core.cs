// Stand-in for Unity's engine (UnityEngine): Object (destroyed equals null, Destroy, Instantiate, Find), GameObject,
// Component, Behaviour, MonoBehaviour (messages by name, coroutines), serialized-field filling and copying,
// Time, Screen, Application, Debug, Resources and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Live GameObjects and components (scene objects and prefabs) in creation order.
        internal static readonly List<Object> live = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        internal bool destroyed;
        string objName;

        public string name
        {
            get { Component c = this as Component; return c != null ? c.gameObject.name : objName; }
            set { Component c = this as Component; if (c != null) c.gameObject.name = value; else objName = value; }
        }

        // A destroyed object equals null and is false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Takes effect at the end of the frame, or once t scaled seconds have passed.
        public static void Destroy(Object obj, float t = 0f) { doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + t)); }

        internal static void DestroyDue()
        {
            List<KeyValuePair<Object, double>> due = doomed.FindAll(d => d.Value <= Time.now);
            doomed.RemoveAll(d => d.Value <= Time.now);
            foreach (KeyValuePair<Object, double> d in due) if (d.Key) d.Key.Kill();
            live.RemoveAll(o => o.destroyed);
        }

        internal virtual void Kill() { destroyed = true; }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in live)
            {
                GameObject g = Owner(o);
                if (o is T && !o.destroyed && g.activeInHierarchy && !g.prefab) found.Add((T)o);
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = Owner(original).transform;
            return Copy(original, t.position, t.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, position, rotation);
        }

        static GameObject Owner(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

        static T Copy<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject src = Owner(original);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject.Build(() =>
            {
                GameObject root = CopyTree(src, null, map);
                foreach (KeyValuePair<Object, Object> p in map)
                    if (p.Key is Component) CopyFields(p.Key, p.Value, map);
                root.name = src.name + "(Clone)";
                root.transform.position = position;
                root.transform.rotation = rotation;
            });
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(s.name);
            g.tag = s.tag;
            g.layer = s.layer;
            g.active = s.active;
            if (s.transform is RectTransform) g.AddComponent<RectTransform>();
            if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (Component c in s.components)
                if (!(c is Transform)) map[c] = g.Attach(c.GetType());
            foreach (Transform child in s.transform.children) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        // ---- Serialized fields: public or [SerializeField], instance, not [NonSerialized].

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            fields = new List<FieldInfo>();
            for (Type t = type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false)) fields.Add(f);
            fieldCache[type] = fields;
            return fields;
        }

        // A [Serializable] class of the game or the engine (not .NET's own, not an Object, not a delegate).
        static bool SerialClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && !t.Assembly.GetName().Name.StartsWith("System");
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        // Null lists, arrays and [Serializable] classes become empty/new, null strings "", recursively.
        internal static void Fill(object o)
        {
            foreach (FieldInfo f in SerializedFields(o.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t) || SerialClass(t)) v = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(o, v);
                }
                if (SerialClass(v.GetType())) Fill(v);
                else if (v is IList && !(v is string))
                    foreach (object e in (IList)v) if (e != null && SerialClass(e.GetType())) Fill(e);
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        // Objects inside the copied hierarchy map to their copies; lists, arrays and [Serializable] classes are new.
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null) { Object c; return map.TryGetValue(o, out c) ? c : o; }
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (IsList(t))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CopyValue(e, map));
                return n;
            }
            if (SerialClass(t))
            {
                object n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }

    public class GameObject : Object
    {
        // While not null (a scene layout, or an Instantiate being built), new components get no messages yet.
        static List<Component> deferred;

        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isPrefab;

        public Transform transform { get; private set; }
        public string tag { get; set; }
        public int layer { get; set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            live.Add(this);
            transform = (Transform)Attach(typeof(Transform));
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }

        // This object or an ancestor was marked by EngineHost.MakePrefab.
        internal bool prefab
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT) if (t.gameObject.isPrefab) return true;
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) ActiveChanged();
        }

        // activeInHierarchy just flipped for this object (and its children that are active themselves).
        internal void ActiveChanged()
        {
            bool on = activeInHierarchy;
            foreach (Component c in components.ToArray())
            {
                // Deactivation stops a script's coroutines but sends no OnDisable, unlike Unity,
                // which calls OnDisable on each enabled script of an object that goes inactive.
                if (on) Awaken(c);
                else if (c is MonoBehaviour) Coroutine.StopAll((MonoBehaviour)c);
                else if (c is Behaviour) ((Behaviour)c).Disabled();
            }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.active) child.gameObject.ActiveChanged();
        }

        // Runs build with new components' messages held back, then gives each new component of an active scene
        // object Awake and OnEnable in creation order; inside another Build, the outer one does that.
        internal static void Build(Action build)
        {
            if (deferred != null) { build(); return; }
            List<Component> created = deferred = new List<Component>();
            build();
            deferred = null;
            foreach (Component c in created) if (!c.awoken) Awaken(c);
        }

        // Awake (first time, after filling serialized fields), then OnEnable if enabled; only for active scene objects.
        internal static void Awaken(Component c)
        {
            if (c.destroyed || deferred != null || !c.gameObject.activeInHierarchy || c.gameObject.prefab) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Fill(c);
                MonoBehaviour.Send(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && c.gameObject.activeInHierarchy) MonoBehaviour.Send(c, "OnEnable");
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            live.Add(c);
            Fill(c);
            if (deferred != null) deferred.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            if (componentType == typeof(RectTransform))
            {
                if (transform is RectTransform) return transform;
                RectTransform rt = new RectTransform();
                rt.gameObject = this;
                transform.ReplaceWith(rt);
                transform.destroyed = true;
                live.Remove(transform);
                live.Add(rt);
                components[0] = rt;
                transform = rt;
                return rt;
            }
            Component c = Attach(componentType);
            Awaken(c);
            return c;
        }

        internal override void Kill()
        {
            if (transform.parentT != null) transform.parentT.children.Remove(transform);
            transform.parentT = null;
            KillTree();
        }

        void KillTree()
        {
            destroyed = true;
            foreach (Component c in components.ToArray()) c.Kill();
            foreach (Transform child in transform.children) child.gameObject.KillTree();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }


        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        // Self first, then children depth first; only active objects unless includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (c is T) found.Add((T)(object)c);
            foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // Calls the method on every MonoBehaviour of this object, enabled or not; missing methods are ignored.
        public void SendMessage(string methodName, object value = null)
        {
            // A name with no receiving method is silently ignored, unlike Unity, whose default
            // SendMessage option requires a receiver and logs an error when none exists.
            foreach (Component c in components.ToArray()) MonoBehaviour.Send(c, methodName, value);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        // Hook for the engine's own components: called once a frame on every component of every active scene
        // object (after Update and coroutines), whether enabled or not.
        internal virtual void EngineFrame() { }

        internal override void Kill()
        {
            // Destroying a component sends neither OnDisable nor OnDestroy, unlike Unity, which
            // calls both on a script whose object had been active.
            destroyed = true;
            gameObject.components.Remove(this);
            if (this is MonoBehaviour) Coroutine.StopAll((MonoBehaviour)this);
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return gameObject.GetComponentInParent<T>(includeInactive); }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (value && awoken && gameObject.activeInHierarchy && !gameObject.prefab) MonoBehaviour.Send(this, "OnEnable");
                // Turning a behaviour off only runs the internal Disabled hook. No OnDisable
                // message reaches a script, unlike Unity, which calls OnDisable when an awakened,
                // active behaviour is disabled.
                if (!value) Disabled();
            }
        }

        // Hook for the engine's own behaviours: it, or its object, was just switched off.
        internal virtual void Disabled() { }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        // Calls the named method (public or private, declared in the script's classes) if it exists; with one
        // parameter it gets value. Only MonoBehaviours receive messages.
        internal static object Send(Component c, string name, object value = null)
        {
            if (!(c is MonoBehaviour)) return null;
            (Type, string, bool) key = (c.GetType(), name, value != null);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m)) methods[key] = m = Find(key.Item1, name, value != null);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
            // An exception thrown by a message goes straight to the caller and stops the rest of
            // that frame loop, unlike Unity, which logs the exception and carries on with the
            // other scripts.
            return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static MethodInfo Find(Type type, string name, bool withValue)
        {
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo best = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && n <= 1 && (best == null || n == (withValue ? 1 : 0))) best = m;
                }
                if (best != null) return best;
            }
            return null;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            return Begin((IEnumerator)Send(this, methodName, value), methodName);
        }

        // Runs at once up to the first yield; a coroutine can't start on an inactive object (as in Unity).
        Coroutine Begin(IEnumerator routine, string name)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = this, routine = routine, name = name };
            Coroutine.running.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Coroutine.running) if (c.owner == this && c.name == methodName) c.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Coroutine.running) if (c.owner == this && c.routine == routine) c.done = true;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal double wakeAt;
        internal int frame;

        internal void Step()
        {
            frame = Time.frameCount;
            if (!routine.MoveNext()) { done = true; return; }
            WaitForSeconds w = routine.Current as WaitForSeconds;
            // Only WaitForSeconds delays a coroutine here. Any other yielded value, including a
            // Coroutine or an AsyncOperation, resumes on the next frame. Unity, in contrast, waits
            // for a yielded coroutine to finish.
            wakeAt = w != null ? Time.now + w.seconds : 0;
        }

        // After Update: resumes each coroutine not already run this frame whose wait is over.
        internal static void StepAll()
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.frame != Time.frameCount && Time.now >= c.wakeAt) c.Step();
            running.RemoveAll(c => c.done);
        }

        internal static void StopAll(MonoBehaviour m)
        {
            foreach (Coroutine c in running) if (ReferenceEquals(c.owner, m)) c.done = true;
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float frameTime)
        {
            frameCount++;
            deltaTime = frameTime * timeScale;
            now += deltaTime;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These default to 1280 by 720 and the host can set them, unlike Unity, where Screen.width
        /// and Screen.height are read-only and report the actual window size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Application
    {
        // A folder the host sets.
        public static string persistentDataPath { get; set; }
        public static bool CanStreamedLevelBeLoaded(string levelName) { return EngineHost.IndexOf(levelName) >= 0; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        /// <summary>
        /// Errors go to standard output like ordinary logs, with no error level or stack trace,
        /// unlike Unity's console, which marks them as errors.
        /// </summary>
        public static void LogError(object message) { Console.Out.WriteLine(message); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    // No asset bundles here: a request is done at once with no asset.
    public static class Resources
    {
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { isDone = true }; }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
