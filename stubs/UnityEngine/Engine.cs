// The stand-in engine's loop and bookkeeping (internal): the scene's objects, message dispatch by name, activation,
// invokes, coroutines, deferred destruction and scene loading. StandIn.Host is its public face.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Invocation
        {
            internal readonly MonoBehaviour target;
            internal readonly string methodName;
            internal float dueTime;
            internal readonly float repeatRate;

            internal Invocation(MonoBehaviour target, string methodName, float dueTime, float repeatRate)
            {
                this.target = target;
                this.methodName = methodName;
                this.dueTime = dueTime;
                this.repeatRate = repeatRate;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Exception> errors = new List<Exception>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int suspended;
        internal static Scene activeScene = new Scene(string.Empty, -1);
        static string _pendingScene;
        static AsyncOperation _pendingAsync;
        static string _pendingAsyncScene;
        static int _pendingAsyncFrame;
        static float _fixedTime;

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                MarkDestroyed(go);
            }
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            errors.Clear();
            scenes.Clear();
            sceneOrder.Clear();
            _destroyQueue.Clear();
            suspended = 0;
            activeScene = new Scene(string.Empty, -1);
            _pendingScene = null;
            _pendingAsync = null;
            _fixedTime = 0f;
        }

        static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (_methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            _methods[key] = found;
            return found;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Calls a message by name on a script, if it has one; an exception is logged, like Unity.</summary>
        internal static bool Send(MonoBehaviour target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(target, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
            return true;
        }

        internal static void Send(MonoBehaviour target, string name, object argument)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 1);
            if (m == null)
            {
                Send(target, name);
                return;
            }
            try
            {
                m.Invoke(target, new object[] { argument });
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Awaken(Component component)
        {
            if (component.awoken)
            {
                return;
            }
            component.awoken = true;
            if (component is MonoBehaviour mb)
            {
                Send(mb, "Awake");
                if (mb.enabled && mb.owner.isLive && !mb.destroyed)
                {
                    Send(mb, "OnEnable");
                }
            }
        }

        /// <summary>The object has become active in the scene: Awake once, else OnEnable, for it and its active children.</summary>
        internal static void Activate(GameObject go)
        {
            if (suspended > 0 || !go.isLive)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!go.isLive)
                {
                    return;
                }
                if (!c.awoken)
                {
                    Awaken(c);
                }
                else if (c is MonoBehaviour mb && mb.enabled)
                {
                    Send(mb, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        /// <summary>The object has left the active scene: OnDisable, and its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    coroutines.RemoveAll(co => co.owner == mb);
                    if (mb.enabled)
                    {
                        Send(mb, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeFlag)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        /// <summary>Runs a builder with Awake held back, then wakes every active object it made, like a scene load.</summary>
        internal static void Build(Action build)
        {
            int first = objects.Count;
            suspended++;
            try
            {
                build();
            }
            finally
            {
                suspended--;
            }
            if (suspended == 0)
            {
                List<GameObject> made = objects.GetRange(first, objects.Count - first);
                foreach (GameObject go in made)
                {
                    Transform parent = go.transform.parent;
                    if (parent == null || !made.Contains(parent.gameObject))
                    {
                        Activate(go);
                    }
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !_destroyQueue.Contains(obj))
            {
                _destroyQueue.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.isLive)
                {
                    Deactivate(go);
                }
                SendDestroy(go);
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                MarkDestroyed(go);
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    coroutines.RemoveAll(co => co.owner == mb);
                    if (mb.enabled && mb.owner.isLive)
                    {
                        Send(mb, "OnDisable");
                    }
                    Send(mb, "OnDestroy");
                }
                c.owner.components.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour removed)
                {
                    behaviours.Remove(removed);
                    invokes.RemoveAll(i => i.target == removed);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                SendDestroy(child.gameObject);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    behaviours.Remove(mb);
                    invokes.RemoveAll(i => i.target == mb);
                    coroutines.RemoveAll(co => co.owner == mb);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                if (!child.gameObject.destroyed)
                {
                    MarkDestroyed(child.gameObject);
                    objects.Remove(child.gameObject);
                }
            }
        }

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = Serialization.CloneTree(source, null, map);
                copy.name = source.name + "(Clone)";
                copy.transform.position = place ? position : source.transform.position;
                copy.transform.rotation = place ? rotation : source.transform.rotation;
            });
            return map[original];
        }

        internal static void LoadScene(string name)
        {
            _pendingScene = name;
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            _pendingAsync = new AsyncOperation();
            _pendingAsyncScene = name;
            _pendingAsyncFrame = Time.frameCount;
            return _pendingAsync;
        }

        /// <summary>Destroys the scene's objects (not those kept on load) and runs the builder registered for the name.</summary>
        static void DoLoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && !go.keptOnLoad && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            // An unregistered name still clears the scene and becomes the active scene, with build
            // index -1 when it is missing from sceneOrder; Unity instead logs an error and loads
            // nothing for a scene that is not in the build.
            activeScene = new Scene(name, sceneOrder.IndexOf(name));
            Action builder;
            if (scenes.TryGetValue(name, out builder))
            {
                Build(builder);
            }
        }

        internal static void Frame(float seconds)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            // deltaTime has no upper bound here, so one long frame also runs many fixed steps
            // below, whereas Unity caps deltaTime at Time.maximumDeltaTime.
            Time.deltaTime = seconds * Time.timeScale;
            // This is simply this frame's deltaTime, while Unity smooths it over recent frames.
            Time.smoothDeltaTime = Time.deltaTime;
            Time.time += Time.deltaTime;

            // Physics: only a Rigidbody's velocity moves it, in fixed steps.
            _fixedTime += Time.deltaTime;
            // Each step only moves bodies and sends no FixedUpdate, OnCollision or OnTrigger
            // message, while Unity calls FixedUpdate on every enabled script at each fixed step.
            while (Time.fixedDeltaTime > 0f && _fixedTime >= Time.fixedDeltaTime)
            {
                _fixedTime -= Time.fixedDeltaTime;
                foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                {
                    body.transform.position += body.velocity * Time.fixedDeltaTime;
                }
            }

            bool startedAny = true;
            while (startedAny)
            {
                startedAny = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (!mb.started && mb.awoken && mb.enabled && mb.owner.isLive && !mb.destroyed)
                    {
                        mb.started = true;
                        startedAny = true;
                        Send(mb, "Start");
                    }
                }
            }

            // Only Update is sent each frame; Unity also calls LateUpdate on every enabled script
            // after Update and the coroutines.
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.enabled && mb.owner.isLive && !mb.destroyed)
                {
                    Send(mb, "Update");
                }
            }

            RunInvokes();

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && !co.endOfFrame && co.ready && coroutines.Contains(co))
                {
                    co.Step();
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.endOfFrame && coroutines.Contains(co))
                {
                    co.Step();
                }
            }
            coroutines.RemoveAll(co => co.done);

            Input.EndFrame();
            while (_destroyQueue.Count > 0)
            {
                Object obj = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (_pendingAsync != null && _pendingAsyncFrame < Time.frameCount)
            {
                AsyncOperation operation = _pendingAsync;
                _pendingAsync = null;
                DoLoadScene(_pendingAsyncScene);
                operation.isDone = true;
            }
            if (_pendingScene != null)
            {
                string name = _pendingScene;
                _pendingScene = null;
                DoLoadScene(name);
            }
        }

        static void RunInvokes()
        {
            while (true)
            {
                Invocation next = null;
                foreach (Invocation i in invokes)
                {
                    if (i.dueTime <= Time.time && (next == null || i.dueTime < next.dueTime))
                    {
                        next = i;
                    }
                }
                if (next == null)
                {
                    return;
                }
                if (next.repeatRate > 0f)
                {
                    next.dueTime += next.repeatRate;
                }
                else
                {
                    invokes.Remove(next);
                }
                if (!next.target.destroyed)
                {
                    Send(next.target, next.methodName);
                }
            }
        }
    }
}
