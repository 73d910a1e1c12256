// Stands in for the Unity engine: its objects, components and transforms, and the player loop that
// runs the behaviours. Only the members that the game's scripts and the example call are here.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Copy(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original)
        {
            // Unlike Unity, the copy keeps the original's name without "(Clone)", and each
            // component is a memberwise copy whose references into the original's hierarchy are
            // not remapped to the copies as Unity remaps them; a behaviour's started flag is
            // copied too, so a copy of a started behaviour never gets Start.
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            foreach (var component in original.components)
            {
                if (component != original.transform)
                {
                    var clone = (Component)component.MemberwiseClone();
                    clone.gameObject = copy;
                    copy.components.Add(clone);
                }
            }
            foreach (var child in original.transform.children)
            {
                var childCopy = Copy(child.gameObject).transform;
                childCopy.parent = copy.transform;
                childCopy.localPosition = child.localPosition;
            }
            return copy;
        }

        /// <summary>Only game objects are destroyed here, with all their children.</summary>
        public static void Destroy(Object obj)
        {
            // Unity also destroys components and delays destruction until after the current Update
            // loop; here a component fails this cast, and a game object goes at once.
            var gameObject = (GameObject)obj;
            gameObject.destroyed = true;
            GameObject.all.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
            {
                Destroy(child.gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        /// <summary>The components of type T on the active objects, in the order the objects were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            var found = new List<T>();
            foreach (var gameObject in GameObject.all.ToArray())
            {
                if (gameObject.activeInHierarchy)
                {
                    found.AddRange(gameObject.components.FindAll(c => c is T).ConvertAll(c => (T)c));
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        /// <summary>Every object of the loaded scenes, in the order it was made.</summary>
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        internal bool kept;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity would also call OnEnable or OnDisable on the object's
            // behaviours.
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>A child keeps its offset from its parent. Rotations are all the identity, so they move nothing.</summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion rotation;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string name)
        {
            return children.Find(c => c.gameObject.name == name);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message)
        {
            System.Console.WriteLine(message);
        }

        internal object Call(string method)
        {
            return GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public void StartCoroutine(string methodName)
        {
            Engine.Resume(this, (IEnumerator)Call(methodName));
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Not Unity's API: the part that Unity's player does and the host drives here. It builds scenes
    /// through sceneBuilder and runs one frame at a time until Application.Quit clears running.
    /// </summary>
    public static class Engine
    {
        public static System.Action<int> sceneBuilder;
        public static bool running = true;
        static List<(MonoBehaviour owner, IEnumerator routine, float due)> waiting = new List<(MonoBehaviour, IEnumerator, float)>();

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Every yield must be a WaitForSeconds here, where Unity also accepts null to wait
                // one frame.
                waiting.Add((owner, routine, Time.time + ((WaitForSeconds)routine.Current).seconds));
            }
        }

        /// <summary>Starts the behaviours not yet started, updates them all, then resumes the coroutines that are due.</summary>
        public static void Frame(float deltaTime, params KeyCode[] keysDown)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.keysDown = keysDown;
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!behaviour.started && !behaviour.gameObject.destroyed)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!behaviour.gameObject.destroyed)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (var entry in waiting.ToArray())
            {
                if (entry.owner.gameObject.destroyed || entry.due <= Time.time)
                {
                    waiting.Remove(entry);
                    if (!entry.owner.gameObject.destroyed)
                    {
                        Resume(entry.owner, entry.routine);
                    }
                }
            }
        }
    }
}
