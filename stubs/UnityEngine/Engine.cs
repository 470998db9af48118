// Stand-in for Unity's engine (not Unity): the host's part, which loads scenes, feeds input and runs
// frames. Engine is not a Unity API; the host (example/ and tests/) drives the scripts through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;
        internal static int pendingLevel = -1;
        internal static AsyncOperation pendingLoad;

        /// <summary>The host's builder of each level, by index.</summary>
        public static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action>();
        /// <summary>Every exception a script message threw, as "Script.Message: exception".</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested;

        internal static void Fail(string where, Exception e)
        {
            var line = where + ": " + e;
            Console.Error.WriteLine(line);
            Errors.Add(line);
        }

        /// <summary>A GameObject outside the scene: it gets no messages and Find does not see it.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { isPrefab = true };
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.held.Add(key); else Input.held.Remove(key);
        }

        public static void SetTouches(params Touch[] touches) { Input.current = touches; }

        public static void Reset()
        {
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            Physics2D.contacts.Clear();
            Errors.Clear();
            QuitRequested = false;
            loading = false;
            pendingLevel = -1;
            Application.loadedLevel = 0;
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1; Time.frameCount = 0;
            Input.held.Clear(); Input.heldLastFrame.Clear(); Input.current = new Touch[0];
        }

        /// <summary>Runs frames of 1/60 s for the given seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60);
            for (int i = 0; i < frames; i++) Step();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.InScene && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.InScene && b.gameObject.activeInHierarchy;
        }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, contacts, audio, destroys, level load.</summary>
        public static void Step(float seconds = 1f / 60f)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (var b in Behaviours())
                if (!b.started && Live(b)) { b.started = true; b.Call("Start"); }
            foreach (var b in Behaviours())
                if (b.started && Live(b)) b.Call("Update");
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.InScene) { c.done = true; continue; }
                if (Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var b in Behaviours())
                if (b.started && Live(b)) b.Call("LateUpdate");

            // Contacts update once per frame, after LateUpdate, in this stub; in Unity the physics
            // step and its collision messages run before Update.
            Physics2D.UpdateContacts();
            foreach (var g in objects.ToList())
                foreach (var a in g.components.OfType<AudioSource>()) a.Tick(seconds);
            FlushDestroy();
            if (pendingLevel >= 0) LoadPending();
            Input.heldLastFrame = new HashSet<KeyCode>(Input.held);
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitingFor is AsyncOperation op) return op.isDone;
            if (c.waitingFor is Coroutine other) return other.done;
            if (Time.frameCount <= c.yieldFrame) return false;
            if (c.waitingFor is WaitForSeconds) return Time.time >= c.resumeTime;
            return true;
        }

        internal static void Advance(Coroutine c)
        {
            while (true)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Fail(c.owner.GetType().Name + " coroutine", e); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingFor = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
                return;
            }
        }

        static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = g.SelfAndDescendants().ToList();
                if (g.InScene && g.activeInHierarchy)
                    foreach (var d in tree.Where(d => d.activeInHierarchy).ToList()) d.Deactivated();
                foreach (var d in tree)
                    foreach (var b in d.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList()) b.Call("OnDestroy");
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                foreach (var d in tree)
                {
                    d.destroyed = true;
                    foreach (var c in d.components) c.destroyed = true;
                    objects.Remove(d);
                }
                coroutines.RemoveAll(c => c.owner.destroyed);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.awoken && c.gameObject.InScene && c.gameObject.activeInHierarchy)
                {
                    if (b.enabled) b.Call("OnDisable");
                    b.Call("OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                coroutines.RemoveAll(x => x.owner == c);
            }
        }

        static void LoadPending()
        {
            int level = pendingLevel;
            pendingLevel = -1;
            foreach (var g in objects.Where(g => g.transform.parent == null && g.InScene).ToList()) Object.Destroy(g);
            FlushDestroy();
            objects.Clear();
            coroutines.Clear();
            Physics2D.contacts.Clear();
            Application.loadedLevel = level;
            // A level with no builder still loads here, as an empty scene with loadedLevel set to
            // its index; Unity does not load an index that is not in the build.
            if (Levels.TryGetValue(level, out var build))
            {
                loading = true;
                try { build(); }
                finally { loading = false; }
                foreach (var g in objects.Where(g => g.InScene && g.activeInHierarchy).ToList()) g.Activated();
            }
            if (pendingLoad != null) { pendingLoad.isDone = true; pendingLoad = null; }
        }
    }
}
