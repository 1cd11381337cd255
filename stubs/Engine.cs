// Stand-in for the Unity engine, not Unity: objects, components and their messages, frames, timers,
// coroutines and scene loading, with only the members the game's scripts call and what a host needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal List<Component> components = new List<Component>();
        internal bool kept, destroyed;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (!Engine.building && !destroyed && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        // Showing or hiding sends OnEnable / OnDisable to every component whose object changes state.
        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            var was = Tree().Where(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            if (Engine.building || destroyed) return;
            foreach (var g in Tree().Where(g => was.Contains(g) != g.activeInHierarchy).ToList())
                foreach (var c in g.components.ToList())
                    if (value) Engine.Wake(c); else Engine.Sleep(c);
        }

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awake, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here is a plain field write that sends no OnEnable or OnDisable, unlike
        /// Unity, where toggling enabled sends them.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName);

        // Runs at once to its first yield; WaitForSeconds counts scaled time.
        public void StartCoroutine(IEnumerator routine)
        {
            // Nothing is returned and there is no StopCoroutine, unlike Unity, where
            // StartCoroutine returns a Coroutine that StopCoroutine can end.
            var r = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            Engine.Step(r);
        }

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
    }

    // Every object here is a UI object, so its transform is a RectTransform.
    public class RectTransform : Transform
    {
        public Vector2 pivot, anchoredPosition, anchorMin, anchorMax;
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The host's side: scene builders by build index, the open scene's objects, and frames at 60 a
    /// second of game time.
    /// </summary>
    public static class Engine
    {
        public static Action[] builders;
        public static List<GameObject> objects = new List<GameObject>();
        public static int scene = -1;
        public static bool quit;
        internal static int load = -1;
        internal static bool building;
        internal static List<Timer> timers = new List<Timer>();
        internal static List<Routine> routines = new List<Routine>();

        internal class Timer { public MonoBehaviour owner; public string method; public float at, repeat; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float at; public int frame; }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 60)); i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.timeScale / 60f;
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList();
            foreach (var c in live.Where(c => !c.started && c.enabled))
            {
                c.started = true;
                Send(c, "Start");
            }
            foreach (var c in live.Where(c => c.enabled && !c.gameObject.destroyed && c.gameObject.activeInHierarchy))
                Send(c, "Update");
            foreach (var t in timers.Where(t => t.at <= Time.time).ToList())
            {
                if (!timers.Contains(t)) continue;
                if (t.repeat > 0) t.at += t.repeat; else timers.Remove(t);
                if (!t.owner.gameObject.destroyed) Send(t.owner, t.method);
            }
            foreach (var r in routines.Where(r => r.at <= Time.time && r.frame < Time.frameCount).ToList())
                if (routines.Contains(r)) Step(r);
            Input.down.Clear();
            if (load >= 0) Switch();
        }

        // Drops the open scene, but for what DontDestroyOnLoad keeps, and builds the next one.
        static void Switch()
        {
            scene = load;
            load = -1;
            foreach (var g in objects.Where(g => !g.kept).ToList()) Drop(g);
            building = true;
            builders[scene]();
            building = false;
            foreach (var g in objects.Where(g => g.activeInHierarchy).ToList())
                foreach (var c in g.components.Where(c => !c.awake).ToList()) Wake(c);
        }

        public static void Reset()
        {
            foreach (var g in objects.ToList()) Drop(g);
            timers.Clear();
            routines.Clear();
            Input.down.Clear();
            Time.timeScale = 1;
            scene = load = -1;
            quit = false;
        }

        static void Drop(GameObject g)
        {
            // Dropped components get OnDisable but never OnDestroy, unlike Unity, which sends
            // OnDestroy when a scene's objects are destroyed.
            if (g.activeInHierarchy) g.components.ForEach(Sleep);
            g.destroyed = true;
            objects.Remove(g);
            timers.RemoveAll(t => t.owner.gameObject == g);
            routines.RemoveAll(r => r.owner.gameObject == g);
        }

        internal static void Wake(Component c)
        {
            if (!c.awake)
            {
                c.awake = true;
                Send(c, "Awake");
            }
            // OnEnable is sent even when the behaviour's enabled is false, unlike Unity, which
            // sends it only to enabled behaviours.
            Send(c, "OnEnable");
        }

        // A hidden object's coroutines stop, as in Unity.
        internal static void Sleep(Component c)
        {
            routines.RemoveAll(r => r.owner == c);
            if (c.awake) Send(c, "OnDisable");
        }

        internal static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.at = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
            r.frame = Time.frameCount;
        }

        // Lifecycle messages are the parameterless methods of that name, of any access.
        internal static void Send(Component c, string message)
        {
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
