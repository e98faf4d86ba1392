// Stand-in for the Unity engine, which is not here and is not rebuilt: only the members that the game's
// scripts and the start call. Engine.Run is the engine's frame loop, with sphere contacts for physics;
// nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// The rotation is ignored, and only the GameObject's own components are copied, shallowly
        /// and without children; Unity applies the rotation and clones the whole hierarchy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            foreach (var component in source.components.Skip(1))
            {
                copy.Add(component.Copy());
            }
            return copy;
        }

        /// <summary>
        /// Only GameObjects can be destroyed here, since a component fails the cast, and removal
        /// waits for a frame end at least t seconds of game time later; Unity can also destroy a
        /// single component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.destroying.Add(((GameObject)obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is called and running coroutines go on,
        /// whereas Unity stops a deactivated object's coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which returns components
        /// only from active objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            var found = GetComponent<T>();
            foreach (var child in Engine.objects.Where(o => o.transform.parent == transform).ToList())
            {
                found = found ?? child.transform.GetComponentInChildren<T>();
            }
            return found;
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Any yield other than WaitForSeconds resumes in the frame's coroutine pass once game time
        /// reaches it, so a coroutine started in Update can take its next step in that same frame;
        /// in Unity, yield null waits for the next frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.routines.RemoveAll(r => r.owner == this);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        Vector3 localPosition;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set { var world = position; parentTransform = value; position = world; }
        }

        public Vector3 position
        {
            // Child positions ignore the parent's rotation, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 forward
        {
            get
            {
                double yaw = eulerAngles.y * Math.PI / 180, pitch = eulerAngles.x * Math.PI / 180;
                return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
            }
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            var flat = Math.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider;
    }

    // Bodies are not moved by their velocity here: the scripts move them.
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * (1f / 30);
        }
    }

    public class Animator : Component
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class AudioSource : Component
    {
        public void Play() { }
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time;
        public static float deltaTime;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static int loadedLevel;
        static int next = -1;
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();

        public static void AddScene(int index, string name, Action build)
        {
            scenes[index] = (name, build);
        }

        public static void LoadLevel(string name)
        {
            LoadLevel(scenes.First(s => s.Value.name == name).Key);
        }

        // As in the engine, the scene loads at the start of the next frame.
        public static void LoadLevel(int index)
        {
            next = index;
        }

        internal static void LoadNext()
        {
            if (next >= 0)
            {
                Engine.objects.Clear();
                Engine.routines.Clear();
                Engine.destroying.Clear();
                loadedLevel = next;
                next = -1;
                scenes[loadedLevel].build();
            }
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        /// <summary>
        /// Values live only in memory for the process, unlike Unity, which saves them to disk.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public class HideInInspector : Attribute { }

    // The engine's part: frames of 1/30 s, each with Start, one physics step, Update, coroutines and destroys.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator body, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        internal static readonly List<(GameObject target, float at)> destroying = new List<(GameObject, float)>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static void Run(int frames)
        {
            for (int frame = 0; frame < frames; frame++)
            {
                Application.LoadNext();
                Time.deltaTime = Time.timeScale / 30f;
                Time.time += Time.deltaTime;
                List<MonoBehaviour> starting;
                while ((starting = Behaviours().Where(started.Add).ToList()).Count > 0)
                {
                    starting.ForEach(behaviour => Call(behaviour, "Start"));
                }
                if (Time.timeScale > 0)
                {
                    Physics();
                }
                foreach (var behaviour in Behaviours().Where(started.Contains))
                {
                    Call(behaviour, "Update");
                }
                foreach (var routine in routines.Where(r => r.at <= Time.time).ToList())
                {
                    if (routines.Remove(routine))
                    {
                        Resume(routine.owner, routine.body);
                    }
                }
                foreach (var destroy in destroying.Where(d => d.at <= Time.time).ToList())
                {
                    destroying.Remove(destroy);
                    Remove(destroy.target);
                }
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        /// <summary>
        /// Only enabled sphere colliders take part, and contacts need no Rigidbody; Unity sends
        /// contact messages only when one of the pair has a Rigidbody. Two triggers never touch
        /// here.
        /// </summary>
        static void Physics()
        {
            var colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<SphereCollider>()).Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (!(a.isTrigger && b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach (var pair in touching)
            {
                Touch(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            }
            foreach (var pair in contacts.Except(touching).Where(p => objects.Contains(p.Item1.gameObject) && objects.Contains(p.Item2.gameObject)))
            {
                Touch(pair, "Exit");
            }
            contacts = touching;
        }

        static void Touch((Collider a, Collider b) pair, string phase)
        {
            var trigger = pair.a.isTrigger || pair.b.isTrigger;
            var message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Send(pair.a.gameObject, message, trigger ? pair.b : new Collision { collider = pair.b });
            Send(pair.b.gameObject, message, trigger ? pair.a : new Collision { collider = pair.a });
        }

        static void Send(GameObject target, string message, object argument)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, message, argument);
            }
        }

        internal static void Call(object target, string method, params object[] arguments)
        {
            var found = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null)
            {
                // Exceptions from scripts escape Run and end the frame, whereas Unity logs them
                // and carries on.
                found.Invoke(target, BindingFlags.DoNotWrapExceptions, null, found.GetParameters().Length == 0 ? null : arguments, null);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
            {
                var wait = body.Current as WaitForSeconds;
                routines.Add((owner, body, Time.time + (wait == null ? 0 : wait.seconds)));
            }
        }

        /// <summary>
        /// Removed objects get no OnDestroy call, unlike in Unity.
        /// </summary>
        static void Remove(GameObject target)
        {
            objects.Remove(target);
            routines.RemoveAll(r => r.owner.gameObject == target);
            foreach (var child in objects.Where(o => o.transform.parent == target.transform).ToList())
            {
                Remove(child);
            }
        }
    }
}
