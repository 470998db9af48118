// Stand-in for Unity's engine (not Unity): objects, game objects, components and behaviours, as the
// scripts in src/ use them. Own code, written from the scripts' calls and shared/ENGINE.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = Alive(a), aliveB = Alive(b);
            if (!aliveA || !aliveB) return aliveA == aliveB;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original)
        {
            var go = original as GameObject;
            // Only a GameObject is accepted here, and anything else throws; Unity's Instantiate
            // also clones a lone component, giving back the copied component on a new object.
            if (go == null) throw new ArgumentException("Instantiate takes a GameObject here");
            return go.Copy(go.transform.position, go.transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var go = original as GameObject;
            if (go == null) throw new ArgumentException("Instantiate takes a GameObject here");
            return go.Copy(position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (Alive(obj)) Engine.pendingDestroy.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(T) == typeof(GameObject))
                return Engine.objects.Where(g => g.InScene && g.activeInHierarchy).Cast<T>().ToArray();
            return Engine.objects.Where(g => g.InScene && g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool InScene
        {
            get { var t = transform; while (t.parent != null) t = t.parent; return !t.gameObject.isPrefab && !destroyed; }
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (var g in child.gameObject.SelfAndDescendants()) yield return g;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = SelfAndDescendants().Where(g => g.activeInHierarchy).ToList();
            active = value;
            if (!InScene) return;
            if (value)
            {
                foreach (var g in SelfAndDescendants().Where(g => g.activeInHierarchy && !before.Contains(g)).ToList())
                    g.Activated();
            }
            else
            {
                foreach (var g in before) g.Deactivated();
            }
        }

        internal void Activated()
        {
            if (Engine.loading) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Wake();
        }

        internal void Deactivated()
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.coroutines.RemoveAll(c => c.owner == b);
                if (b.enabled && b.awoken) b.Call("OnDisable");
            }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf) continue;
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && InScene && activeInHierarchy && !Engine.loading) b.Wake();
            return c;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                received |= b.Call(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // Only the exact object name is compared, so a path such as "Parent/Child" finds
            // nothing in this stub, unlike Unity's Find, which walks a slash-separated path down
            // the hierarchy.
            return Engine.objects.FirstOrDefault(g => g.name == name && g.InScene && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag just matches nothing and gives null in this stub, unlike Unity,
            // which throws for a tag that isn't defined.
            return Engine.objects.FirstOrDefault(g => g.tag == tag && g.InScene && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(g => g.tag == tag && g.InScene && g.activeInHierarchy).ToArray();
        }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        /// <summary>Copies this object with its children and components (Instantiate).</summary>
        internal GameObject Copy(Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(null, map);
            copy.name = name + "(Clone)";
            // The clone is always made active in this stub, even when the original is inactive;
            // Unity's clone keeps the original's active state, so an inactive prefab gives an
            // inactive copy.
            copy.active = true;
            foreach (var pair in map.ToList())
                if (pair.Key is Component src) ((Component)pair.Value).CopyFrom(src, map);
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            if (!Engine.loading)
                foreach (var g in copy.SelfAndDescendants().Where(g => g.activeInHierarchy).ToList()) g.Activated();
            return copy;
        }

        GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            if (parent != null) { copy.transform.parent_ = parent; parent.children.Add(copy.transform); }
            foreach (var c in components.Skip(1).Where(c => !c.destroyed))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in transform.children) child.gameObject.CopyTree(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

        public AudioSource audio { get { return gameObject.audio; } }
        public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
        public Camera camera { get { return gameObject.camera; } }

        /// <summary>Instantiate: public fields of scripts, the whole state of built-in components;
        /// references into the copied hierarchy point to the copies.</summary>
        internal virtual void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            bool script = this is MonoBehaviour;
            for (var type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(flags | BindingFlags.DeclaredOnly))
                {
                    // Private fields of scripts are never copied in this stub, even when they
                    // carry SerializeField, which Unity does copy on Instantiate; such a field in
                    // a copied script keeps the value its constructor or initializer gave it.
                    if (script && !f.IsPublic && type.Assembly != typeof(Component).Assembly) continue;
                    if (f.IsInitOnly || f.Name == "<gameObject>k__BackingField" || f.Name == "awoken" || f.Name == "started") continue;
                    f.SetValue(this, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is Dictionary<string, bool> parameters) return new Dictionary<string, bool>(parameters);
            return value;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy && gameObject.InScene)
                    b.Call(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeTime;
        internal int yieldFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Runs a message on this script if it has it; an exception is logged and kept.</summary>
        internal bool Call(string name, object value = null)
        {
            var m = Method(GetType(), name);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Engine.Fail(GetType().Name + "." + name, e.InnerException);
            }
            catch (ArgumentException e)
            {
                Engine.Fail(GetType().Name + "." + name, e);
            }
            return true;
        }

        internal void Wake()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled) Call("OnEnable");
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Method(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.Advance(c);
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }
    }
}
