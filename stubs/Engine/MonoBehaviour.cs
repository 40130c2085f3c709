// Stand-in for UnityEngine.MonoBehaviour: a game script, its messages (called by name), coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // pending: added while the host builds a scene (or cloned, until placed); waits for the build to end.
        internal bool pending, awoken, started, enableCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) { System.Console.Out.WriteLine(message); }

        // The object became active (or the script arrived on an active object): Awake once, then OnEnable.
        internal void Activate()
        {
            if (pending || destroyed || !owner.activeInHierarchy || owner.InPrefab) return;
            if (!awoken)
            {
                awoken = true;
                EngineHost.Call(this, "Awake", null);
                if (destroyed || !owner.activeInHierarchy) return;
            }
            if (isEnabled && !enableCalled)
            {
                enableCalled = true;
                EngineHost.Call(this, "OnEnable", null);
            }
        }

        // The object became inactive: its coroutines stop and OnDisable runs.
        internal void Deactivate()
        {
            StopAllCoroutines();
            if (!enableCalled) return;
            enableCalled = false;
            EngineHost.Call(this, "OnDisable", null);
        }

        internal void EnabledChanged()
        {
            if (!awoken || pending || destroyed || !owner.activeInHierarchy) return;
            if (isEnabled && !enableCalled)
            {
                enableCalled = true;
                EngineHost.Call(this, "OnEnable", null);
            }
            else if (!isEnabled && enableCalled)
            {
                enableCalled = false;
                EngineHost.Call(this, "OnDisable", null);
            }
        }

        // Runs the routine to its first yield now; the host steps it on from then on.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!owner.activeInHierarchy)
            {
                System.Console.Out.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            EngineHost.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines) coroutine.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time) { EngineHost.Invoke(this, methodName, time); }
    }
}
