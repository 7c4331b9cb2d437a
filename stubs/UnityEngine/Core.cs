// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o == null ? destroyed : ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float t)
        {
            if ((object)o != null) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // For an object under a parent, this stub keeps its whole root tree across loads.
            // Unity keeps only root objects and otherwise just logs a warning.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Engine.CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) Engine.CopyFields(pair.Key, pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            Engine.Refresh(copy);
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t && (!(c is Behaviour b) || b.enabled)) found.Add(t);
            return found.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keepOnLoad;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Type transformType = Array.Find(types, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            Engine.objects.Add(this);
            AddComponent(transformType);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = Attach(type);
            Engine.Refresh(this);
            return c;
        }

        // A new component on this object, known to the frame loop; its life cycle waits for the next Refresh.
        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            if (c is Animator a) Engine.animators.Add(a);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }
        public T GetComponentInChildren<T>() { T[] all = GetComponentsInChildren<T>(); return all.Length > 0 ? all[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Engine.Walk(this, go => { if (includeInactive || go.activeInHierarchy) found.AddRange(go.GetComponents<T>()); });
            return found.ToArray();
        }
        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so nothing happens when no component has the
            // method. Unity with RequireReceiver, the default, logs an error in that case.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) Engine.Call(mb, methodName, value, true);
        }

        public static GameObject Find(string name)
        {
            // The name is compared whole, so only an object whose own name is that exact string
            // matches. Unity's Find also accepts a hierarchy path such as "Parent/Child".
            return Engine.objects.Find(go => !go.destroyed && go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { owner.SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;
        public bool enabled
        {
            get { return enabledSelf; }
            set { if (enabledSelf != value) { enabledSelf = value; if (owner != null) Engine.Refresh(owner); } }
        }
        public bool isActiveAndEnabled { get { return enabledSelf && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine starts even when the object is inactive, whereas Unity logs an error and
            // does not start a coroutine on an inactive object.
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Resume(c);
            return c;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal float resumeAt;
        internal bool done;
    }

    public class SerializeField : Attribute { }

    // The engine's frame loop and bookkeeping (Unity does this natively; nothing here is a Unity member).
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly HashSet<long> touching = new HashSet<long>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, action);
        }

        // Brings every behaviour under go in line with its object's activity: Awake, OnEnable, OnDisable.
        internal static void Refresh(GameObject root)
        {
            Walk(root, go =>
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                    if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
                    bool on = mb.enabledSelf && !mb.destroyed && go.activeInHierarchy;
                    if (on && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable", null, false); }
                    else if (!on && mb.onEnabled)
                    {
                        mb.onEnabled = false;
                        Call(mb, "OnDisable", null, false);
                        if (!go.activeInHierarchy) coroutines.ForEach(co => { if (co.owner == mb) co.done = true; });
                    }
                }
            });
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            return methods[key] = found;
        }

        // Calls a method by name (private too), handing it the value as Unity's SendMessage and animation events do.
        internal static void Call(MonoBehaviour target, string name, object value, bool message)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return;
            object[] args = new object[0];
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                Type p = ps[0].ParameterType;
                if (value is AnimationEvent e && p != typeof(AnimationEvent))
                    value = p == typeof(int) ? e.intParameter : p == typeof(float) ? e.floatParameter
                        : p == typeof(string) ? (object)e.stringParameter : e.objectReferenceParameter;
                args = new[] { value };
            }
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException); }
        }

        internal static void Resume(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception ex) { c.done = true; Debug.LogError(ex); return; }
            object y = c.routine.Current;
            c.waitingFor = y;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            else if (y is IEnumerator nested) c.waitingFor = c.owner.StartCoroutine(nested);
        }

        static bool Ready(Coroutine c)
        {
            object y = c.waitingFor;
            if (y is WaitForSeconds) return Time.time >= c.resumeAt;
            if (y is Coroutine other) return other.done;
            if (y is AsyncOperation op) return op.isDone;
            return true;
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.onEnabled; }

        internal static void Step()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Live(mb) && !mb.started) { mb.started = true; Call(mb, "Start", null, false); }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Live(mb) && mb.started) Call(mb, "Update", null, false);
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !c.owner.destroyed && Ready(c)) Resume(c);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            CheckTriggers();
            foreach (Animator a in animators.ToArray())
                if (!a.destroyed && a.isActiveAndEnabled) a.Advance(Time.deltaTime);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Live(mb) && mb.started) Call(mb, "LateUpdate", null, false);
            foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
                if (Time.time >= d.Value) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            SceneManager.FinishLoad();
        }

        static void CheckTriggers()
        {
            // Any two enabled BoxCollider2Ds whose bounds overlap each get OnTriggerEnter2D once,
            // when they first overlap. Unity also needs one of them to be a trigger and a
            // Rigidbody2D on either side, and it sends OnTriggerStay2D and OnTriggerExit2D as
            // well, which this stub never does.
            List<BoxCollider2D> boxes = new List<BoxCollider2D>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is BoxCollider2D box && box.enabled) boxes.Add(box);
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    long key = Math.Min(a.id, b.id) * 1000000L + Math.Max(a.id, b.id);
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.destroyed = true;
                go.transform.parentTransform?.children.Remove(go.transform);
                objects.Remove(go);
                return;
            }
            if (o is MonoBehaviour mb)
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null, false); }
                if (mb.awoken) Call(mb, "OnDestroy", null, false);
                behaviours.Remove(mb);
            }
            o.destroyed = true;
            if (o is Animator a) animators.Remove(a);
            // A destroyed Transform here is marked destroyed but stays on its object. Unity
            // refuses to destroy a Transform, logs an error and leaves it intact.
            if (o is Component comp && !(o is Transform)) comp.owner.components.Remove(comp);
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.awoken) Call(mb, "OnApplicationQuit", null, false);
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            PlayerPrefs.Save();
        }

        // Instantiate: copies the object tree and its components, recording original -> copy.
        internal static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, while Unity's Instantiate names the root copy
            // with "(Clone)" appended.
            GameObject copy = new GameObject(source.name, source.transform.GetType()) { active = source.active, tag = source.tag };
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition; ct.localScale = st.localScale; ct.localRotation = st.localRotation;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = copy.Attach(c.GetType());
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = ct;
                ct.children.Add(childCopy.transform);
            }
            return copy;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            // Fields declared in the same assembly as this stub are copied by Instantiate even
            // when private and unmarked. Unity serializes only public or [SerializeField] fields
            // and leaves the others at their initial values on the copy.
            return f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Engine).Assembly;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && TryCopy(f.GetValue(from), f.FieldType, map, out object value)) f.SetValue(to, value);
            if (from is Behaviour b) ((Behaviour)to).enabledSelf = b.enabledSelf;
        }

        static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (value == null || type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return true;
            if (value is Object o) { if (map.TryGetValue(o, out Object mapped)) result = mapped; return true; }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (!TryCopy(array.GetValue(i), type.GetElementType(), map, out object item)) return false;
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    if (!TryCopy(item, type.GetGenericArguments()[0], map, out object c)) return false;
                    copy.Add(c);
                }
                result = copy;
                return true;
            }
            if (value is UnityEventBase ev) { result = ev.CopyWith(map); return true; }
            // Values of any other class, such as a [Serializable] class or a Dictionary, are not
            // copied and keep what the new component's constructor gave them. Unity copies
            // [Serializable] class fields by value.
            return false;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        // A copied event calls the copies of the objects that the original called.
        internal UnityEventBase CopyWith(Dictionary<Object, Object> map)
        {
            // Listeners added with AddListener carry over to the copy, re-aimed where their target
            // was copied. In Unity such runtime listeners are not serialized, so an instantiated
            // copy has only the persistent ones set in the editor.
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in listeners)
                copy.listeners.Add(d.Target is Object o && map.TryGetValue(o, out Object mapped)
                    ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d);
            return copy;
        }
        public void RemoveAllListeners() { listeners.Clear(); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}
