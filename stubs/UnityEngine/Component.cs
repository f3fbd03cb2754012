// Stand-in for the engine's components: Component, Transform, Behaviour and MonoBehaviour (the
// messages Awake, OnEnable and Update, and coroutines), plus the physics and audio components that
// the scripts read. AudioSource stands in for the audio device: it writes what it plays to the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;

        /// <summary>
        /// Reading the object of a destroyed component throws, as in the engine.
        /// </summary>
        public GameObject gameObject
        {
            get => destroyed ? throw new InvalidOperationException(GetType().Name + " has been destroyed") : owner;
            internal set => owner = value;
        }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T[] GetComponentsInChildren<T>() where T : class =>
            gameObject.components.OfType<T>().Concat(transform.children.SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();
    }

    /// <summary>
    /// Positions are world positions; a child does not follow its parent, so both forms of
    /// SetParent keep the same values.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        [NonSerialized] bool awoken;
        [NonSerialized] List<Routine> routines = new List<Routine>();

        internal bool Running => awoken && enabled && this != null && gameObject.activeInHierarchy;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled) Send("OnEnable");
        }

        internal void Send(string message) => GetType().GetMethod(message, AnyInstance, Type.EmptyTypes)?.Invoke(this, null);

        /// <summary>
        /// The routine runs at once to its first yield; `yield return null` resumes it next frame
        /// and a WaitForSeconds once that much game time has passed.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Run(routine, null);

        public void StartCoroutine(string methodName) =>
            Run((IEnumerator)GetType().GetMethod(methodName, AnyInstance, Type.EmptyTypes).Invoke(this, null), methodName);

        public void StopCoroutine(string methodName)
        {
            foreach (var routine in routines)
                if (routine.name == methodName) routine.done = true;
        }

        void Run(IEnumerator body, string name)
        {
            var routine = new Routine { body = body, name = name };
            routines.Add(routine);
            routine.Step();
        }

        internal void StepRoutines()
        {
            foreach (var routine in routines.ToArray())
                if (routine.Due && this != null) routine.Step();
            routines.RemoveAll(routine => routine.done);
        }

        class Routine
        {
            public IEnumerator body;
            public string name;
            public bool done;
            int resumeFrame;
            float resumeTime;

            public bool Due => !done && Time.frameCount >= resumeFrame && Time.time >= resumeTime;

            public void Step()
            {
                if (!body.MoveNext())
                {
                    done = true;
                    return;
                }
                resumeFrame = Time.frameCount + 1;
                resumeTime = body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Debug.Log("AudioSource plays " + clip.name);
        public void PlayOneShot(AudioClip clip) => Debug.Log("AudioSource plays " + clip.name);
        public void PlayDelayed(float delay) => Debug.Log("AudioSource plays " + clip.name + " in " + delay + " s");
    }
}
