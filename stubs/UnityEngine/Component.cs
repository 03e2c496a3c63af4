// Plain stand-in for UnityEngine (the Unity engine): components and scripts. A script's messages
// (Awake, Start, Update, ...) are called by the frame loop in Engine.cs.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject { get { return gameObjectValue; } }
        public Transform transform { get { return gameObjectValue.transform; } }
        public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }
        public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public Component GetComponent(System.Type type) { return gameObjectValue.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return gameObjectValue.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObjectValue.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObjectValue.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal int awakeFrame;

        // Runs the coroutine at once up to its first yield.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        // Starts the named method of this script, with its one argument if given.
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            System.Reflection.MethodInfo method = null;
            for (System.Type type = GetType(); method == null; type = type.BaseType)
                method = type.GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            // If no class up the chain has a method of that name, the loop reaches a null type and
            // throws, where Unity only logs an error and starts nothing.
            Coroutine co = StartCoroutine((IEnumerator)method.Invoke(this, value == null ? null : new[] { value }));
            co.name = methodName;
            return co;
        }

        // Stops only coroutines that were started by that name, not those started by reference.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Engine.coroutines)
            {
                if (co.owner == this && co.name == methodName) co.done = true;
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines)
            {
                if (co.owner == this) co.done = true;
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal string name;
        int readyFrame;
        double readyTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready { get { return Time.frameCount >= readyFrame && Time.timeExact >= readyTime; } }

        internal void Step()
        {
            done = true;
            if (!routine.MoveNext()) return;
            done = false;
            readyFrame = Time.frameCount + 1;
            // Any other yielded value resumes the coroutine on the next frame, whether it is null
            // or a nested Coroutine, unlike Unity, which waits for a yielded Coroutine to finish.
            readyTime = routine.Current is WaitForSeconds wait ? Time.timeExact + wait.seconds : 0.0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
