// Stand-in for the Unity engine, which is not rebuilt: the scene tree (Object, GameObject, Component,
// Transform, MonoBehaviour) and Resources, with only what the app's code uses. There is no scene
// file: GameObject.Find and Transform.Find create, active, what a path names and is missing, and
// GetComponent<T> adds a T that is missing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original)
        {
            return ((GameObject)original).Copy();
        }
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }
        public static void DestroyImmediate(Object obj)
        {
            GameObject go = (GameObject)obj;
            go.transform.SetParent(null, false);
            GameObject.roots.Remove(go);
        }
    }

    public class GameObject : Object
    {
        // the scene: its root objects
        internal static List<GameObject> roots = new List<GameObject>();
        private List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public GameObject(string name) : this(name, true)
        {
        }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            if (inScene)
                roots.Add(this);
        }

        // finds the object at the path from the scene's roots, creating what is missing
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            GameObject root = roots.FirstOrDefault(g => g.name == parts[0]) ?? new GameObject(parts[0]);
            return root.transform.Find(string.Join("/", parts.Skip(1))).gameObject;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return roots.SelectMany(g => g.transform.Tree()).Select(t => t.gameObject).Where(g => g.tag == tag).ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault() ?? AddComponent<T>();
        }
        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        // calls OnEnable or OnDisable on this object's scripts when the state changes
        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                MethodInfo method = script.GetType().GetMethod(value ? "OnEnable" : "OnDisable", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (method != null)
                    method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        // a copy in the scene, with its children and components
        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            foreach (Component component in components.Where(c => !(c is Transform)))
                copy.components.Add(component.CopyTo(copy));
            foreach (Transform child in transform)
                child.gameObject.Copy().transform.SetParent(copy.transform, false);
            return copy;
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

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject go)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = go;
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        private List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        internal Transform()
        {
        }

        // the object at the path below this one, creating what is missing
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                Transform child = current.children.FirstOrDefault(c => c.name == part);
                if (child == null)
                {
                    child = new GameObject(part).transform;
                    child.SetParent(current, false);
                }
                current = child;
            }
            return current;
        }

        // no parent: a root of the scene
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (this.parent != null)
                this.parent.children.Remove(this);
            else
                GameObject.roots.Remove(gameObject);
            this.parent = parent;
            if (parent != null)
                parent.children.Add(this);
            else
                GameObject.roots.Add(gameObject);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        // this and all below it
        internal IEnumerable<Transform> Tree()
        {
            return new[] { this }.Concat(children.SelectMany(c => c.Tree()));
        }
    }

    public class MonoBehaviour : Component
    {
        // runs the coroutine to its end: a yielded WWW has already finished
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        // a prefab: a new empty object, not in the scene
        public static Object Load(string path)
        {
            return new GameObject(Path.GetFileName(path), false);
        }
        // a sprite where Resources/PATH.png is beside the program, else null
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")))
                return null;
            Sprite sprite = new Sprite();
            sprite.name = Path.GetFileName(path);
            return sprite;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // there are no scene files: the loaded scene is empty, and its loader fills it
        public static void LoadScene(string sceneName)
        {
            GameObject.roots.Clear();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
