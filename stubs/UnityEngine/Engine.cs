// Stand-in for Unity: the player loop the host drives (messages, coroutines, Invoke, destroys, scene loads). Not Unity's code; a plain replacement so the game runs here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by exactly this step, however long it really took, whereas
        /// Unity's deltaTime is the measured length of the last frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;
        internal static int suspendMessages;

        internal static IEnumerable<GameObject> AllObjects => objects.Where(o => !o.destroyed);

        internal static void Register(GameObject go) => objects.Add(go);

        public static void Run(float seconds)
        {
            for (int i = 0, frames = Mathf.RoundToInt(seconds / FrameTime); i < frames && !Application.QuitRequested; i++)
                Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            StartPass();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                // Only deltaTime switches to the fixed step; Time.time keeps the frame's value
                // through every step, while in Unity, Time.time read in FixedUpdate gives the
                // fixed-step clock.
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.FixedStep();
                Time.deltaTime = frameDelta;
            }
            StartPass();
            Broadcast("Update");
            RunCoroutines(false);
            RunInvokes();
            Broadcast("LateUpdate");
            RunCoroutines(true);
            ProcessDestroys();
            SceneManager.ProcessPendingLoad();
            Input.EndFrame();
        }

        // Drops every object and every pending piece of work, so that a test starts as a new program would.
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => !o.destroyed && o.transform.parent == null).ToList())
                DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            fixedAccumulator = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Application.QuitRequested = false;
            SceneManager.Reset();
            Physics.ResetState();
            Screen.ResetState();
            Input.Reset();
        }

        static void StartPass()
        {
            foreach (Component c in LiveComponents())
            {
                if (c.started || !c.awakened)
                    continue;
                c.started = true;
                Call(c, "Start", null);
            }
        }

        static IEnumerable<Component> LiveComponents()
        {
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (!c.destroyed && c.IsEnabled && go.activeInHierarchy)
                            yield return c;
        }

        static void Broadcast(string message)
        {
            foreach (Component c in LiveComponents())
                if (c.started)
                    Call(c, message, null);
        }

        static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != typeof(Component) && t != null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsAbstract && m.GetParameters().Length <= 1);
            return messages[(type, name)] = found;
        }

        internal static void Call(Component c, string name, object arg)
        {
            MethodInfo method = FindMessage(c.GetType(), name);
            if (method == null)
                return;
            try
            {
                // Return values are dropped, so a message written as an IEnumerator, such as a
                // coroutine Start, never runs its body here; Unity runs such a Start as a
                // coroutine.
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // Awake and OnEnable for the components of an object and its children that have just come alive.
        internal static void Activate(GameObject root)
        {
            if (suspendMessages > 0 || !root.activeInHierarchy)
                return;
            foreach (Component c in root.components.ToList())
            {
                if (c.destroyed || !root.activeInHierarchy)
                    continue;
                if (!c.awakened)
                {
                    c.awakened = true;
                    Call(c, "Awake", null);
                }
                if (!c.destroyed && c.IsEnabled && !c.onEnableCalled && root.activeInHierarchy)
                {
                    c.onEnableCalled = true;
                    Call(c, "OnEnable", null);
                }
            }
            foreach (Transform child in root.transform.children.ToList())
                Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject root)
        {
            if (suspendMessages > 0)
                return;
            foreach (Component c in root.components.ToList())
                Disable(c);
            foreach (Transform child in root.transform.children.ToList())
                Deactivate(child.gameObject);
        }

        static void Disable(Component c)
        {
            if (c is MonoBehaviour mb)
                StopCoroutines(mb, null);
            if (!c.onEnableCalled)
                return;
            c.onEnableCalled = false;
            Call(c, "OnDisable", null);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspendMessages > 0 || b.gameObject == null || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabled)
                Activate(b.gameObject);
            else if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Call(b, "OnDisable", null);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        static void ProcessDestroys()
        {
            List<Object> queue = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (Object obj in queue)
                if (!obj.destroyed)
                    DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList())
                    DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                Disable(c);
                if (c.awakened && c is not Transform)
                    Call(c, "OnDestroy", null);
                if (c is not Transform)
                    c.gameObject.components.Remove(c);
                c.destroyed = true;
                CancelInvoke(c as MonoBehaviour, null);
            }
            else
                obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, object routine)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && (routine == null || c == routine || c.root == routine)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void Step(Coroutine co)
        {
            co.waitFor = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                    co.stack.Clear();
                }
                if (co.done)
                    return;
                if (!moved)
                {
                    if (co.stack.Count > 0)
                        co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        coroutines.Remove(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = current;
                co.resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds wait)
                    co.resumeTime = Time.time + wait.seconds;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || (co.waitFor is WaitForEndOfFrame) != endOfFrame)
                    continue;
                // Any yielded value other than these three, null included, resumes on the next
                // frame; Unity waits on some of them instead, such as an AsyncOperation until it
                // has finished.
                bool ready = co.waitFor switch
                {
                    WaitForEndOfFrame => true,
                    WaitForSeconds => Time.time >= co.resumeTime - 1e-5f,
                    Coroutine other => other.done,
                    _ => Time.frameCount >= co.resumeFrame,
                };
                if (ready && co.owner && co.owner.gameObject.activeInHierarchy)
                    Step(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
            => invokes.Add((owner, method, Time.time + time, repeat));

        internal static void CancelInvoke(MonoBehaviour owner, string method)
            => invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var invoke in invokes.ToList())
            {
                int index = invokes.IndexOf(invoke);
                if (index < 0 || Time.time < invoke.time - 1e-5f)
                    continue;
                if (invoke.repeat > 0)
                    invokes[index] = (invoke.owner, invoke.method, invoke.time + invoke.repeat, invoke.repeat);
                else
                    invokes.RemoveAt(index);
                if (invoke.owner)
                    Call(invoke.owner, invoke.method, null);
            }
        }
    }
}
