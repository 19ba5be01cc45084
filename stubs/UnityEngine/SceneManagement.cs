// Stand-in for UnityEngine.SceneManagement and AsyncOperation: a build list of scenes, each built by code,
// loaded (single or additive) and unloaded on the next frame, with Unity's events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> _completed;

        public bool isDone { get; private set; }

        public float progress => isDone ? 1f : 0f;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value(this);
                }
                else
                {
                    _completed += value;
                }
            }
            remove => _completed -= value;
        }

        internal void Complete()
        {
            isDone = true;
            _completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public enum UnloadSceneOptions
    {
        None,
        UnloadAllEmbeddedSceneObjects
    }

    public struct Scene
    {
        private readonly int _handle;

        internal Scene(int handle)
        {
            _handle = handle;
        }

        internal int handle => _handle;

        private SceneManager.SceneData Data => SceneManager.GetData(_handle);

        public string name => Data?.Name;

        public string path => Data?.Path;

        public int buildIndex => Data?.BuildIndex ?? -1;

        public bool isLoaded => Data != null && Data.Loaded;

        public bool IsValid()
        {
            return Data != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            int sceneHandle = _handle;
            return Engine.GameObjects.Where(go => go.IsAlive && go.transform.parent == null && go._sceneHandle == sceneHandle).ToArray();
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a._handle == b._handle;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a._handle != b._handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene scene && scene._handle == _handle;
        }

        public override int GetHashCode()
        {
            return _handle;
        }
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            return SceneManager.GetBuildPath(buildIndex);
        }
    }

    public static class SceneManager
    {
        internal sealed class SceneData
        {
            public int Handle;
            public string Name;
            public string Path;
            public int BuildIndex;
            public bool Loaded;
        }

        private sealed class Pending
        {
            public bool Unload;
            public int BuildIndex;
            public int Handle;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        private static readonly List<(string path, Action build)> _buildScenes = new List<(string, Action)>();
        private static readonly Dictionary<int, SceneData> _scenes = new Dictionary<int, SceneData>();
        private static readonly List<SceneData> _loaded = new List<SceneData>();
        private static readonly List<Pending> _pending = new List<Pending>();
        private static int _nextHandle;
        private static int _activeHandle;
        private static int _loadingHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        static SceneManager()
        {
            Reset();
        }

        /// <summary>
        /// Adds a scene to the build list; the build method creates its objects when the scene loads.
        /// </summary>
        public static void RegisterScene(string path, Action build)
        {
            _buildScenes.Add((path, build));
        }

        public static int sceneCountInBuildSettings => _buildScenes.Count;

        public static int sceneCount => _loaded.Count;

        internal static int TargetSceneHandle => _loadingHandle != 0 ? _loadingHandle : _activeHandle;

        internal static SceneData GetData(int handle)
        {
            return _scenes.TryGetValue(handle, out var data) ? data : null;
        }

        internal static string GetBuildPath(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < _buildScenes.Count ? _buildScenes[buildIndex].path : string.Empty;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(_activeHandle);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }
            _activeHandle = scene.handle;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            var data = _loaded.FirstOrDefault(s => s.Name == name || s.Path == name);
            return new Scene(data?.Handle ?? 0);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadSceneAsync(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            int index = _buildScenes.FindIndex(s => s.path == sceneName || Path.GetFileNameWithoutExtension(s.path) == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var pending = new Pending { BuildIndex = index, Mode = mode, Operation = new AsyncOperation() };
            _pending.Add(pending);
            return pending.Operation;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName, UnloadSceneOptions options)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded)
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            if (_loaded.Count <= 1)
            {
                Debug.LogWarning("Unloading the last loaded scene " + scene.name + ", is not supported.");
                return null;
            }
            var pending = new Pending { Unload = true, Handle = scene.handle, Operation = new AsyncOperation() };
            _pending.Add(pending);
            return pending.Operation;
        }

        /// <summary>
        /// Carries out the loads and unloads asked for during the previous frame.
        /// </summary>
        internal static void ProcessPending()
        {
            var pending = _pending.ToList();
            _pending.Clear();
            foreach (var operation in pending)
            {
                if (operation.Unload)
                {
                    var data = GetData(operation.Handle);
                    if (data != null && data.Loaded)
                    {
                        UnloadNow(data);
                    }
                }
                else
                {
                    LoadNow(operation.BuildIndex, operation.Mode);
                }
                operation.Operation.Complete();
            }
        }

        private static void LoadNow(int buildIndex, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var loaded in _loaded.ToList())
                {
                    UnloadNow(loaded);
                }
            }
            var (path, build) = _buildScenes[buildIndex];
            var data = new SceneData
            {
                Handle = ++_nextHandle,
                Name = Path.GetFileNameWithoutExtension(path),
                Path = path,
                BuildIndex = buildIndex,
                Loaded = true
            };
            _scenes[data.Handle] = data;
            _loaded.Add(data);
            if (mode == LoadSceneMode.Single || _activeHandle == 0)
            {
                _activeHandle = data.Handle;
            }
            _loadingHandle = data.Handle;
            try
            {
                Engine.Load(build);
            }
            finally
            {
                _loadingHandle = 0;
            }
            sceneLoaded?.Invoke(new Scene(data.Handle), mode);
            Engine.RunAfterSceneLoad();
        }

        private static void UnloadNow(SceneData data)
        {
            var scene = new Scene(data.Handle);
            foreach (var root in scene.GetRootGameObjects())
            {
                Engine.DestroyNow(root);
            }
            data.Loaded = false;
            _loaded.Remove(data);
            if (_activeHandle == data.Handle)
            {
                _activeHandle = _loaded.Count > 0 ? _loaded[0].Handle : 0;
            }
            sceneUnloaded?.Invoke(scene);
        }

        internal static void Reset()
        {
            _buildScenes.Clear();
            _scenes.Clear();
            _loaded.Clear();
            _pending.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            _loadingHandle = 0;
            var untitled = new SceneData { Handle = ++_nextHandle, Name = string.Empty, Path = string.Empty, BuildIndex = -1, Loaded = true };
            _scenes[untitled.Handle] = untitled;
            _loaded.Add(untitled);
            _activeHandle = untitled.Handle;
        }
    }
}
