// Plain stand-in for UnityEngine (the Unity engine): the frame loop that Unity runs, driven here by
// stand-in-only calls (Frame, Reset) from the start program and the tests. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static int building;
        static double fixedTime;
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        // Runs one frame of the given length: Start for the scripts woken before it, the fixed
        // steps, Update, the coroutines that are due, then the destruction of what was destroyed.
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.timeExact += deltaTime;
            Input.BeginFrame();

            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.awoken && b.awakeFrame < Time.frameCount && Alive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }

            // Every missed fixed step is run, however long the frame was, unlike Unity, which caps
            // this catch-up by its maximum allowed timestep.
            while (fixedTime + FixedStep <= Time.timeExact + 1e-9)
            {
                fixedTime += FixedStep;
                foreach (MonoBehaviour b in Behaviours()) if (b.started && Alive(b)) Send(b, "FixedUpdate");
                foreach (GameObject go in objects.ToArray())
                {
                    Rigidbody body = go.GetComponent<Rigidbody>();
                    // Bodies here only move by their velocity, with no gravity or collisions, both
                    // of which Unity's Rigidbody applies by default.
                    if (body != null && go.activeInHierarchy) go.transform.position += body.velocity * FixedStep;
                }
            }

            foreach (MonoBehaviour b in Behaviours()) if (b.started && Alive(b)) Send(b, "Update");

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.Ready) Guard(co.owner, co.Step);
            }
            coroutines.RemoveAll(co => co.done);

            DestroyPending();
            Input.EndFrame();
        }

        // Forgets the whole world: every object, coroutine, key, level, time and loaded resource.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            building = 0;
            fixedTime = 0;
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
        }

        static bool Alive(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static void StopCoroutinesOfInactive()
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) co.done = true;
            }
        }

        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    go.transform.SetParentLocal(null);
                    DestroyTree(go);
                }
                else if (obj is Component c)
                {
                    // Only OnDestroy is sent here, while Unity first sends OnDisable to a script
                    // that is enabled and active.
                    if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            coroutines.RemoveAll(co => co.owner == null);
        }

        // Calls a script's message: the method of that name on its class or, if not there, on its
        // base classes, private ones included. An exception is logged, as Unity does, and the
        // frame goes on.
        internal static bool Send(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), method, args.Length);
            if (m == null && args.Length > 0) m = Find(target.GetType(), method, 0);
            if (m == null) return false;
            Guard(target, () => m.Invoke(target, m.GetParameters().Length == 0 ? null : args));
            return true;
        }

        static MethodInfo Find(Type type, string method, int arity)
        {
            var key = (type, method, arity);
            if (messages.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Length == arity);
            }
            messages[key] = found;
            return found;
        }

        static void Guard(MonoBehaviour target, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError(inner.GetType().Name + " in " + target.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
        }
    }
}
