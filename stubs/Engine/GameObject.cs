// Stand-in for UnityEngine.GameObject and SendMessageOptions: an object of the scene, its components and children.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        // The transform first, then the components in the order they were added.
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal bool keptOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            activeSelf = true;
            // Every transform here is a RectTransform, so that UI lookups find one on any object.
            Attach(new RectTransform());
            EngineHost.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; }
        public int layer { get; set; }
        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        // Part of a prefab (kept out of the scene): its scripts never run.
        internal bool InPrefab { get { return transform.root.gameObject.isPrefab; } }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool wasRunning = EngineHost.Running(this);
            activeSelf = value;
            EngineHost.RunningChanged(this, wasRunning);
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            if (component is MonoBehaviour) EngineHost.scripts.Add((MonoBehaviour)component);
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T))) return (T)(Component)transform;
            T component = (T)System.Activator.CreateInstance(typeof(T), true);
            MonoBehaviour script = component as MonoBehaviour;
            if (script != null) script.pending = true;
            Attach(component);
            if (script != null) EngineHost.StartScripts(new List<MonoBehaviour> { script }, this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components) if (component is T) return (T)(object)component;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components) if (component is T) found.Add((T)(object)component);
            return found.ToArray();
        }

        // Depth first through this object and its active children.
        public T GetComponentInChildren<T>()
        {
            if (!activeSelf) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // Calls the method of that name on each script of the object, if the object is active.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component component in components.ToArray())
                {
                    if (!(component is MonoBehaviour) || component.destroyed) continue;
                    if (EngineHost.Call((MonoBehaviour)component, methodName, value)) received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                System.Console.Out.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        // The first active scene object of that name.
        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in EngineHost.SceneObjects())
                if (gameObject.name == name && gameObject.activeInHierarchy) return gameObject;
            return null;
        }
    }
}
