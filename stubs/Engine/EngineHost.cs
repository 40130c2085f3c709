// Stand-in for the engine's player loop: the host's side (scenes, frames, input) and the registry of live objects.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal const double FrameTime = 1.0 / 60.0;
        internal const double TimeTolerance = 1e-6;

        internal static double Now;
        internal static int FrameCount;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> pendingScripts = new List<MonoBehaviour>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Removal> removals = new List<Removal>();
        static readonly Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
        static readonly Dictionary<System.Type, Dictionary<string, MethodInfo>> methods = new Dictionary<System.Type, Dictionary<string, MethodInfo>>();
        static string requestedScene;
        static bool building;
        static bool sceneStarted;
        static string prefsFile;

        struct Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        struct Removal
        {
            public Object target;
            public double due;
        }

        public static bool QuitRequested { get; internal set; }
        public static string ActiveSceneName { get; private set; }

        public static string PrefsFile
        {
            get { return prefsFile; }
            set
            {
                prefsFile = value;
                if (value != null) PlayerPrefs.Load();
            }
        }

        public static void RegisterScene(string name, System.Action build) { builders[name] = build; }

        public static void LoadSceneNow(string name)
        {
            System.Action build;
            if (!builders.TryGetValue(name, out build)) throw new System.ArgumentException("No scene registered as " + name);
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (!gameObject.destroyed && gameObject.transform.parentTransform == null && !gameObject.isPrefab && !gameObject.keptOnLoad)
                    DestroyNow(gameObject);
            }
            ActiveSceneName = name;
            building = true;
            try { build(); }
            finally { building = false; }
            FlushPending();
        }

        // One frame: physics, Start of new scripts, Update, Invoke and coroutines, tweens, then the end of the frame.
        public static void Step()
        {
            FlushPending();
            FrameCount++;
            // Every frame here moves time on by a fixed sixtieth of a second, whereas Unity's
            // frame time follows the real time each frame takes.
            Now += FrameTime;
            Input.BeginFrame();
            Physics.StepFrame();
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (script.destroyed || script.started || !script.enableCalled) continue;
                script.started = true;
                Call(script, "Start", null);
            }
            foreach (MonoBehaviour script in scripts.ToArray())
                if (!script.destroyed && script.started && script.enableCalled) Call(script, "Update", null);
            List<Invocation> dueInvocations = invocations.FindAll(invocation => invocation.due <= Now + TimeTolerance);
            invocations.RemoveAll(invocation => invocation.due <= Now + TimeTolerance);
            foreach (Invocation invocation in dueInvocations)
            {
                if (!invocation.target.destroyed && !Call(invocation.target, invocation.method, null))
                    System.Console.Out.WriteLine("Trying to Invoke method: " + invocation.target.GetType().Name + "." + invocation.method + " couldn't be called.");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.destroyed) coroutine.done = true;
                if (coroutine.Ready) coroutine.Step();
            }
            DG.Tweening.DOTween.StepFrame((float)FrameTime);
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (coroutine.atEndOfFrame && !coroutine.done && !coroutine.owner.destroyed) coroutine.Step();
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && !coroutine.owner.destroyed) continue;
                coroutines.Remove(coroutine);
                coroutine.owner.coroutines.Remove(coroutine);
            }
            List<Removal> dueRemovals = removals.FindAll(removal => removal.due <= Now + TimeTolerance);
            removals.RemoveAll(removal => removal.due <= Now + TimeTolerance);
            foreach (Removal removal in dueRemovals) DestroyNow(removal.target);
            if (requestedScene != null)
            {
                string scene = requestedScene;
                requestedScene = null;
                if (builders.ContainsKey(scene)) LoadSceneNow(scene);
                else System.Console.Out.WriteLine("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
            }
        }

        public static void Run(float seconds)
        {
            double end = Now + seconds;
            while (Now + TimeTolerance < end) Step();
        }

        public static void Reset()
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
                foreach (Component component in gameObject.components) component.destroyed = true;
            }
            objects.Clear();
            scripts.Clear();
            coroutines.Clear();
            pendingScripts.Clear();
            invocations.Clear();
            removals.Clear();
            requestedScene = null;
            ActiveSceneName = null;
            sceneStarted = false;
            building = false;
            Now = 0;
            FrameCount = 0;
            Input.Clear();
            prefsFile = null;
            PlayerPrefs.Load();
            QuitRequested = false;
        }

        public static GameObject CreatePrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.isPrefab = true;
            return prefab;
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject gameObject in objects) if (!gameObject.destroyed && !gameObject.InPrefab) found.Add(gameObject);
            return found;
        }

        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            Input.hostMouse = screenPosition;
            Input.hostMouseHeld = held;
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.hostKeys.Add(key);
            else Input.hostKeys.Remove(key);
        }

        internal static void RequestScene(string name) { requestedScene = name; }

        // Scripts wait while a builder runs, and before the host's first scene (or frame).
        static bool Deferring { get { return building || !sceneStarted; } }

        static void FlushPending()
        {
            if (building) return;
            sceneStarted = true;
            MonoBehaviour[] waiting = pendingScripts.ToArray();
            pendingScripts.Clear();
            foreach (MonoBehaviour script in waiting) script.pending = false;
            foreach (MonoBehaviour script in waiting) script.Activate();
        }

        // New scripts (added, or cloned under root): they start at once unless the host is building a scene.
        internal static void StartScripts(List<MonoBehaviour> added, GameObject root)
        {
            if (Deferring) { pendingScripts.AddRange(added); return; }
            foreach (MonoBehaviour script in added) script.pending = false;
            if (added.Count == 1 && added[0].gameObject == root) added[0].Activate();
            else if (Running(root)) ActivateTree(root);
        }

        // Whether the object's scripts run: active in the scene, not part of a prefab.
        internal static bool Running(GameObject gameObject) { return gameObject.activeInHierarchy && !gameObject.InPrefab; }

        internal static void RunningChanged(GameObject gameObject, bool wasRunning)
        {
            bool running = Running(gameObject);
            if (running && !wasRunning) ActivateTree(gameObject);
            else if (!running && wasRunning)
                foreach (MonoBehaviour script in ScriptsOf(gameObject, true)) script.Deactivate();
        }

        static void ActivateTree(GameObject root)
        {
            foreach (MonoBehaviour script in ScriptsOf(root, true)) script.Activate();
        }

        // The scripts of the object and its children, depth first (only through active children if activeOnly).
        static List<MonoBehaviour> ScriptsOf(GameObject root, bool activeOnly)
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            CollectScripts(root, activeOnly, found);
            return found;
        }

        static void CollectScripts(GameObject gameObject, bool activeOnly, List<MonoBehaviour> found)
        {
            foreach (Component component in gameObject.components) if (component is MonoBehaviour) found.Add((MonoBehaviour)component);
            foreach (Transform child in gameObject.transform.children)
                if (!activeOnly || child.gameObject.activeSelf) CollectScripts(child.gameObject, activeOnly, found);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            Removal removal = new Removal();
            removal.target = target;
            removal.due = Now + delay;
            removals.Add(removal);
        }

        // Destroys at once: OnDisable and OnDestroy run, a GameObject takes its children with it.
        internal static void DestroyNow(Object target)
        {
            if (target == null) return;
            GameObject gameObject = target as GameObject;
            Component component = target as Component;
            // Destroying a Transform does nothing here and says nothing, whereas Unity also
            // refuses but logs an error telling the caller to destroy the GameObject instead.
            if (component is Transform) return;
            if (gameObject == null && component == null)
            {
                target.destroyed = true;
                return;
            }
            List<MonoBehaviour> dying = component != null ? new List<MonoBehaviour>() : ScriptsOf(gameObject, false);
            if (component is MonoBehaviour) dying.Add((MonoBehaviour)component);
            foreach (MonoBehaviour script in dying)
            {
                if (script.destroyed) continue;
                script.Deactivate();
                if (script.awoken) Call(script, "OnDestroy", null);
            }
            if (component != null)
            {
                component.destroyed = true;
                component.owner.components.Remove(component);
            }
            else
            {
                Transform parent = gameObject.transform.parentTransform;
                if (parent != null) parent.children.Remove(gameObject.transform);
                MarkDestroyed(gameObject);
                objects.RemoveAll(other => other.destroyed);
            }
            scripts.RemoveAll(script => script.destroyed);
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components) component.destroyed = true;
            foreach (Transform child in gameObject.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            Invocation invocation = new Invocation();
            invocation.target = target;
            invocation.method = method;
            invocation.due = Now + delay;
            invocations.Add(invocation);
        }

        // Calls the script's method of that name (any access, declared on the script's own classes) with no
        // argument or with the one given; false if it has none. An exception is printed and the frame goes on.
        internal static bool Call(MonoBehaviour script, string name, object argument)
        {
            MethodInfo method = Method(script.GetType(), name);
            if (method == null) return false;
            try
            {
                object[] arguments = method.GetParameters().Length == 0 ? null : new object[] { argument };
                method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (System.Exception exception)
            {
                Report(exception);
            }
            return true;
        }

        static MethodInfo Method(System.Type type, string name)
        {
            Dictionary<string, MethodInfo> known;
            if (!methods.TryGetValue(type, out known)) methods[type] = known = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (known.TryGetValue(name, out found)) return found;
            for (System.Type level = type; found == null && level != typeof(MonoBehaviour); level = level.BaseType)
            {
                foreach (MethodInfo method in level.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (method.Name == name && method.GetParameters().Length <= 1) { found = method; break; }
            }
            known[name] = found;
            return found;
        }

        internal static void Report(System.Exception exception)
        {
            // Only one line is printed, naming the exception type, its message and the method that
            // threw it, whereas Unity logs an exception together with its full stack trace.
            System.Diagnostics.StackFrame frame = new System.Diagnostics.StackTrace(exception, false).GetFrame(0);
            MethodBase method = frame == null ? null : frame.GetMethod();
            string place = method == null ? "" : " at " + (method.DeclaringType == null ? "" : method.DeclaringType.FullName + ".") + method.Name;
            System.Console.Out.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + place);
        }

        // Calls the method on every started script that declares it (OnApplicationQuit).
        internal static void Broadcast(string name)
        {
            foreach (MonoBehaviour script in scripts.ToArray()) if (!script.destroyed && script.awoken) Call(script, name, null);
        }
    }
}
