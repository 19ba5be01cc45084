// Stand-in for the Unity player loop: object lifecycle, messages, coroutines, Invoke, destruction and frame stepping.
// The console start and the tests drive it with Step / Run, as the Unity player would.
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
        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<ScriptableObject> Assets = new List<ScriptableObject>();

        private static readonly List<Component> _pendingStart = new List<Component>();
        private static readonly List<Component> _deferred = new List<Component>();
        private static readonly List<(Object target, float time)> _destroyQueue = new List<(Object, float)>();
        private static readonly List<(MonoBehaviour target, string method, float time)> _invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<MethodInfo> _afterSceneLoad = new List<MethodInfo>();
        private static int _loadDepth;
        private static float _fixedAccumulator;
        private static int _fixedStepCount;
        private static bool _inEndOfFrame;

        /// <summary>
        /// Runs one frame of the given length: scene loads, Start, FixedUpdate and physics steps, Update,
        /// Invoke, coroutines, timelines, LateUpdate, end of frame, then destruction.
        /// </summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            // Unlike Unity, which clamps Time.deltaTime to Time.maximumDeltaTime and so caps the
            // fixed steps run in one frame, this stub takes the given frame length as it is, so a
            // long frame runs every fixed step it covers.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            SceneManager.ProcessPending();
            RunStarts();

            _fixedAccumulator += Time.deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                FixedStep();
            }

            Broadcast("Update");
            RunInvokes();
            ResumeCoroutines(Phase.Update);
            Playables.PlayableDirector.UpdateDirectors();
            Broadcast("LateUpdate");

            _inEndOfFrame = true;
            ResumeCoroutines(Phase.EndOfFrame);
            _inEndOfFrame = false;

            ProcessDestroyQueue();
            Input.EndFrame();
        }

        /// <summary>
        /// Steps frames of the given length until the given time has passed.
        /// </summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = Mathf.Max(1, Mathf.CeilToInt(seconds / deltaTime - 1e-4f));
            for (int i = 0; i < frames; i++)
            {
                Step(deltaTime);
            }
        }

        /// <summary>
        /// Builds objects as a scene load does: every Awake and OnEnable waits until the whole build is done.
        /// </summary>
        public static void Load(System.Action build)
        {
            _loadDepth++;
            try
            {
                build();
            }
            finally
            {
                _loadDepth--;
            }
            if (_loadDepth == 0)
            {
                var deferred = _deferred.ToList();
                _deferred.Clear();
                foreach (var component in deferred)
                {
                    Activate(component);
                }
            }
        }

        /// <summary>
        /// Runs the [RuntimeInitializeOnLoadMethod] methods of the loaded assemblies, as the player does when it starts:
        /// the BeforeSceneLoad ones now, the others once the first scene has loaded.
        /// </summary>
        public static void StartPlayer()
        {
            _afterSceneLoad.Clear();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic || assembly == typeof(object).Assembly || assembly.FullName.StartsWith("System") || assembly.FullName.StartsWith("Microsoft") || assembly.FullName.StartsWith("xunit"))
                {
                    continue;
                }
                foreach (var type in assembly.GetTypes())
                {
                    foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var attribute = method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>(false);
                        if (attribute == null)
                        {
                            continue;
                        }
                        // Unlike the player, which runs its earlier load types such as
                        // SubsystemRegistration and AfterAssembliesLoaded before the first scene
                        // loads, this stub runs only BeforeSceneLoad methods here and holds every
                        // other load type until after that scene has loaded.
                        if (attribute.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)
                        {
                            method.Invoke(null, null);
                        }
                        else
                        {
                            _afterSceneLoad.Add(method);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the AfterSceneLoad methods held by StartPlayer, after the first scene's Awake and OnEnable.
        /// </summary>
        internal static void RunAfterSceneLoad()
        {
            var methods = _afterSceneLoad.ToList();
            _afterSceneLoad.Clear();
            foreach (var method in methods)
            {
                method.Invoke(null, null);
            }
        }

        /// <summary>
        /// Sends OnApplicationFocus to the enabled scripts of active objects, as the player does when its
        /// window gains or loses focus.
        /// </summary>
        public static void SendApplicationFocus(bool focus)
        {
            foreach (var component in Components.ToList())
            {
                if (component._enabledCalled && component.IsAlive && component.gameObject.activeInHierarchy)
                {
                    SendMessage(component, "OnApplicationFocus", focus);
                }
            }
        }

        /// <summary>
        /// Forgets every object, scene, timer and input: a fresh player for the next test.
        /// </summary>
        public static void Reset()
        {
            foreach (var obj in GameObjects.Cast<Object>().Concat(Components).Concat(Assets))
            {
                obj._destroyed = true;
            }
            GameObjects.Clear();
            Components.Clear();
            Assets.Clear();
            _pendingStart.Clear();
            _deferred.Clear();
            _destroyQueue.Clear();
            _invokes.Clear();
            _coroutines.Clear();
            _afterSceneLoad.Clear();
            _loadDepth = 0;
            _fixedAccumulator = 0f;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            SceneManager.Reset();
            Gizmos.Reset();
            Physics.Reset();
            Physics2D.Reset();
        }

        // MARK: lifecycle

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in require.Types)
                {
                    if (required != null && !required.IsAbstract && go.GetComponent(required) == null)
                    {
                        AddComponent(go, required);
                    }
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform))
                {
                    var rect = new RectTransform();
                    rect.CopyFrom(go.transform);
                    var old = go.transform;
                    go.SetTransform(rect);
                    rect.AttachTo(old.parent);
                    foreach (var child in old.Children.ToList())
                    {
                        child.AttachTo(rect);
                    }
                    old.AttachTo(null);
                    old._destroyed = true;
                    Components.Add(rect);
                }
                return go.transform;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component._gameObject = go;
            go._components.Add(component);
            Components.Add(component);
            Serializer.FillDefaults(component);
            if (go.activeInHierarchy)
            {
                Activate(component);
            }
            return component;
        }

        internal static void RegisterAsset(ScriptableObject asset)
        {
            Serializer.FillDefaults(asset);
            Assets.Add(asset);
            SendMessage(asset, "Awake");
            SendMessage(asset, "OnEnable");
        }

        /// <summary>
        /// Sends Awake (once) and OnEnable to a component whose object is active in the hierarchy.
        /// </summary>
        internal static void Activate(Component component)
        {
            if (_loadDepth > 0)
            {
                _deferred.Add(component);
                return;
            }
            if (!component.IsAlive || !component.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!component._awakened)
            {
                component._awakened = true;
                SendMessage(component, "Awake");
            }
            if (component is Behaviour behaviour && behaviour.enabled && !component._enabledCalled
                && component.IsAlive && component.gameObject.activeInHierarchy)
            {
                component._enabledCalled = true;
                SendMessage(component, "OnEnable");
                if (!component._started && !_pendingStart.Contains(component))
                {
                    _pendingStart.Add(component);
                }
            }
        }

        internal static void Deactivate(Component component)
        {
            if (component._enabledCalled)
            {
                component._enabledCalled = false;
                SendMessage(component, "OnDisable");
            }
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            if (!behaviour.IsAlive || behaviour.gameObject == null || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (behaviour.enabled)
            {
                Activate(behaviour);
            }
            else
            {
                Deactivate(behaviour);
            }
        }

        /// <summary>
        /// Applies a change to an object's active state or parent and sends OnEnable / OnDisable to every
        /// object of its hierarchy whose activeInHierarchy changed. Deactivated objects lose their coroutines.
        /// </summary>
        internal static void ChangeHierarchy(GameObject go, System.Action change)
        {
            var subtree = new List<GameObject>();
            Collect(go, subtree);
            var before = subtree.Select(g => g.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < subtree.Count; i++)
            {
                var g = subtree[i];
                bool after = g.activeInHierarchy;
                if (before[i] == after)
                {
                    continue;
                }
                foreach (var component in g._components.ToList())
                {
                    if (after)
                    {
                        Activate(component);
                    }
                    else
                    {
                        StopCoroutines(component);
                        Deactivate(component);
                    }
                }
            }
        }

        private static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.transform.Children)
            {
                Collect(child.gameObject, list);
            }
        }

        private static void RunStarts()
        {
            bool started = true;
            while (started)
            {
                started = false;
                foreach (var component in _pendingStart.ToList())
                {
                    if (!component.IsAlive)
                    {
                        _pendingStart.Remove(component);
                    }
                    else if (component._enabledCalled && component.gameObject.activeInHierarchy)
                    {
                        _pendingStart.Remove(component);
                        component._started = true;
                        started = true;
                        SendMessage(component, "Start");
                    }
                }
            }
        }

        private static void FixedStep()
        {
            float deltaTime = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            Broadcast("FixedUpdate");
            Physics.Simulate(Time.fixedDeltaTime);
            Physics2D.Simulate(Time.fixedDeltaTime);
            _fixedStepCount++;
            ResumeCoroutines(Phase.FixedUpdate);
            Time.deltaTime = deltaTime;
        }

        private static void Broadcast(string message)
        {
            foreach (var component in Components.ToList())
            {
                if (component._started && component._enabledCalled && component.IsAlive && component.gameObject.activeInHierarchy)
                {
                    SendMessage(component, message);
                }
            }
        }

        // MARK: messages

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (_messages.TryGetValue((type, name), out var cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition);
            }
            _messages[(type, name)] = found;
            return found;
        }

        /// <summary>
        /// Calls a message method by name, private or inherited, as Unity does; exceptions are logged, not thrown.
        /// </summary>
        internal static bool SendMessage(Object target, string name, params object[] args)
        {
            var method = FindMessage(target.GetType(), name);
            if (method == null)
            {
                return false;
            }
            var parameters = method.GetParameters();
            try
            {
                method.Invoke(target, parameters.Length == 0 ? null : args.Take(parameters.Length).ToArray());
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        // MARK: Invoke

        internal static void ScheduleInvoke(MonoBehaviour target, string method, float time)
        {
            _invokes.Add((target, method, Time.time + time));
        }

        private static void RunInvokes()
        {
            foreach (var invoke in _invokes.ToList())
            {
                if (Time.time + 1e-5f >= invoke.time)
                {
                    _invokes.Remove(invoke);
                    if (invoke.target.IsAlive)
                    {
                        SendMessage(invoke.target, invoke.method);
                    }
                }
            }
        }

        // MARK: coroutines

        private enum Phase
        {
            FixedUpdate,
            Update,
            EndOfFrame
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine continue failure: the routine is null");
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            _coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var coroutine in _coroutines.Where(c => c.Owner == owner && c.Root == routine).ToList())
            {
                StopCoroutine(coroutine);
            }
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine == null)
            {
                return;
            }
            coroutine.Done = true;
            _coroutines.Remove(coroutine);
        }

        private static void StopCoroutines(Component owner)
        {
            foreach (var coroutine in _coroutines.Where(c => c.Owner == owner).ToList())
            {
                StopCoroutine(coroutine);
            }
        }

        private static void Advance(Coroutine coroutine)
        {
            while (!coroutine.Done)
            {
                if (coroutine.Stack.Count == 0)
                {
                    StopCoroutine(coroutine);
                    return;
                }
                var routine = coroutine.Stack.Peek();
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    StopCoroutine(coroutine);
                    return;
                }
                if (coroutine.Done)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.Stack.Pop();
                    continue;
                }
                var yielded = routine.Current;
                if (yielded is IEnumerator nested)
                {
                    coroutine.Stack.Push(nested);
                    continue;
                }
                coroutine.Wait = yielded;
                coroutine.WaitFrame = Time.frameCount;
                coroutine.WaitFixedStep = _fixedStepCount;
                coroutine.WaitInEndOfFrame = _inEndOfFrame;
                coroutine.WaitUntil = yielded is WaitForSeconds wait ? Time.time + wait.Seconds : 0f;
                return;
            }
        }

        private static bool IsReady(Coroutine coroutine, Phase phase)
        {
            switch (coroutine.Wait)
            {
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame && (Time.frameCount > coroutine.WaitFrame || !coroutine.WaitInEndOfFrame);
                case WaitForFixedUpdate _:
                    return phase == Phase.FixedUpdate && _fixedStepCount > coroutine.WaitFixedStep;
                case WaitForSeconds _:
                    return phase == Phase.Update && Time.frameCount > coroutine.WaitFrame && Time.time + 1e-5f >= coroutine.WaitUntil;
                case Coroutine other:
                    return phase == Phase.Update && other.Done;
                case AsyncOperation operation:
                    return phase == Phase.Update && operation.isDone;
                default:
                    return phase == Phase.Update && Time.frameCount > coroutine.WaitFrame;
            }
        }

        private static void ResumeCoroutines(Phase phase)
        {
            foreach (var coroutine in _coroutines.ToList())
            {
                if (coroutine.Done)
                {
                    continue;
                }
                if (!coroutine.Owner.IsAlive || !coroutine.Owner.gameObject.activeInHierarchy)
                {
                    StopCoroutine(coroutine);
                }
                else if (IsReady(coroutine, phase))
                {
                    Advance(coroutine);
                }
            }
        }

        // MARK: destruction

        internal static void QueueDestroy(Object target, float delay)
        {
            _destroyQueue.Add((target, Time.time + delay));
        }

        private static void ProcessDestroyQueue()
        {
            foreach (var entry in _destroyQueue.ToList())
            {
                if (Time.time + 1e-5f >= entry.time)
                {
                    _destroyQueue.Remove(entry);
                    DestroyNow(entry.target);
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (!target.IsAlive)
            {
                return;
            }
            switch (target)
            {
                case GameObject go:
                {
                    var subtree = new List<GameObject>();
                    Collect(go, subtree);
                    if (go.activeInHierarchy)
                    {
                        ChangeHierarchy(go, () => go._activeSelf = false);
                    }
                    foreach (var g in subtree)
                    {
                        foreach (var component in g._components.ToList())
                        {
                            DestroyComponent(component);
                        }
                        g._destroyed = true;
                        GameObjects.Remove(g);
                    }
                    go.transform.AttachTo(null);
                    break;
                }
                case Transform transform:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component component:
                    DestroyComponent(component);
                    component.gameObject._components.Remove(component);
                    break;
                case ScriptableObject asset:
                    SendMessage(asset, "OnDisable");
                    SendMessage(asset, "OnDestroy");
                    asset._destroyed = true;
                    Assets.Remove(asset);
                    break;
                default:
                    target._destroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component component)
        {
            StopCoroutines(component);
            Deactivate(component);
            if (component._awakened)
            {
                SendMessage(component, "OnDestroy");
            }
            component._destroyed = true;
            Components.Remove(component);
            _pendingStart.Remove(component);
        }
    }
}
