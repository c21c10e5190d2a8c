// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour,
// Transform): a plain replacement that lets the game's scripts run without the engine. Messages are
// sent by reflection, as the engine sends them; Invoke and coroutines run at once, with no clock.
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
        /// Only the name, tag, layer, position and scale are copied, with no components or
        /// children, unlike Unity, which clones the whole object with its scripts.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            return copy;
        }

        /// <summary>
        /// Deactivates the object, sends OnDestroy and takes it out of the scene.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            // Takes effect at once, while Unity destroys the object at the end of the current
            // frame.
            obj.SetActive(false);
            obj.SendMessage("OnDestroy");
            GameObject.scene.Remove(obj);
        }

        /// <summary>
        /// The scene's game objects, or their components, of type T; inactive ones only when asked.
        /// </summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var found = new List<T>();
            foreach (var go in GameObject.scene.Where(go => includeInactive || go.activeInHierarchy).ToArray())
            {
                if (go is T t)
                {
                    found.Add(t);
                }
                found.AddRange(go.components.OfType<T>());
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                SendMessage(value ? "OnEnable" : "OnDisable");
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the named method, private ones included, on every script of the object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class MonoBehaviour : Component
    {
        internal void Call(string methodName, object value)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        /// <summary>
        /// The time is ignored and the method runs at once, unlike Unity, which calls it after that
        /// many seconds.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Call(methodName, null);
        }

        /// <summary>
        /// Runs the routine to its end before returning and ignores what it yields, unlike Unity,
        /// which resumes it each frame or after each yielded wait and returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(child => child.name == name);
        }
    }
}
