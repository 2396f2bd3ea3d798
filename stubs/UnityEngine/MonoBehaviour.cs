// Stands in for the Unity engine part: Behaviour, MonoBehaviour life cycle (messages by reflection), coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the behaviour life cycle: changing enabled or activation calls Refresh, which sends
    /// Awake once and then OnEnable or OnDisable by reflection. Engine keeps the behaviour,
    /// coroutine and pending-destroy lists that RunStarts, Broadcast, RunCoroutines and
    /// FlushDestroys work through, and it steps each coroutine as a stack of enumerators to its
    /// next yield.
    /// </summary>
    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb) mb.Refresh();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live, destroyCalled;


        /// <summary>Awake once the object is active, then OnEnable/OnDisable as enabled and active change.</summary>
        internal void Refresh()
        {
            if (destroyed || go == null || go.isAsset) return;
            bool active = go.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                CallMessage("Awake", null);
                if (destroyed) return;
                active = go.activeInHierarchy;
            }
            bool want = active && enabled;
            if (want && !live) { live = true; CallMessage("OnEnable", null); }
            else if (!want && live) { live = false; CallMessage("OnDisable", null); }
            if (!active) Engine.StopCoroutines(this, null);
        }
        internal void Deactivate()
        {
            if (live) { live = false; CallMessage("OnDisable", null); }
            Engine.StopCoroutines(this, null);
        }
        internal void FinishDestroy()
        {
            if (awoken && !destroyCalled) { destroyCalled = true; CallMessage("OnDestroy", null); }
            Engine.StopCoroutines(this, null);
        }
        internal bool Runs { get { return live && !destroyed; } }

        internal override Component CloneComponent()
        {
            MonoBehaviour c = (MonoBehaviour)base.CloneComponent();
            c.awoken = c.started = c.live = c.destroyCalled = false;
            return c;
        }

        /// <summary>Calls a method by name on this behaviour, of any visibility, as the engine does; false when there is none.</summary>
        internal bool CallMessage(string methodName, object arg)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null) return false;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
                object result = m.Invoke(this, args);
                if (result is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }


    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeAt;
        internal int steppedFrame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done = true;
        public bool isDone { get { return done; } }
        /// <summary>
        /// Operations are finished from the start here and progress is only 0 or 1, while Unity
        /// reports fractional progress as an operation runs.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
    }

    /// <summary>The engine's bookkeeping: scene objects, behaviours, coroutines and pending destroys.</summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool placeholderScene = true;


        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            mb.Refresh();
        }

        /// <summary>After an activation or parent change: wake, enable or disable the behaviours of the subtree.</summary>
        internal static void RefreshTree(GameObject go)
        {
            if (go == null || go.isAsset || go.destroyed) return;
            List<GameObject> tree = new List<GameObject>();
            go.Collect(tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb) mb.Refresh();
        }

        /// <summary>Finds a message method declared on the type or a base class below MonoBehaviour, public or not.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) { found = m; break; }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && (match == null || match(c))) c.done = true;
        }

        /// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
        static void Step(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; break; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                break;
            }
            if (!c.done) return;
            coroutines.Remove(c);
            // A coroutine waiting on this one goes on in the same frame, as in the engine.
            foreach (Coroutine waiting in coroutines.ToArray())
                if (!waiting.done && waiting.waitFor == c) Step(waiting);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waitFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is Coroutine other) return other.done;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            if (c.steppedFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt;
            return true;
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner == null || !c.owner.go.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
        }


        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void FlushDestroys()
        {
            foreach (KeyValuePair<Object, float> p in pendingDestroy.ToArray())
            {
                if (p.Value > Time.time) continue;
                pendingDestroy.Remove(p);
                if (p.Key != null) p.Key.DestroyNow();
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Calls a message on every running behaviour (started ones when startedOnly).</summary>
        internal static void Broadcast(string message, bool startedOnly, object arg = null)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.Runs && (!startedOnly || b.started)) b.CallMessage(message, arg);
        }

        internal static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.Runs && !b.started) { b.started = true; b.CallMessage("Start", null); }
        }
    }
}

namespace UnityEngine
{
    /// <summary>Editor and component-wiring markers on a behaviour class; placeholders add missing components on lookup.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here, whereas Unity adds the required component when the behaviour
        /// itself is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
