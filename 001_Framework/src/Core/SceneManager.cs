/*
 * Loads and unloads scenes asynchronously by a short name, resolved against the scene names read
 * from the build settings. Each operation raises inspector events before and after it and logs how
 * long it took. A name may carry extra data after the first "#"; that part is stripped before
 * resolving and can be read back with GetExtraData. Resolution tries an exact match first, then
 * the first build scene whose name ends with the given text. The last additively loaded scene is
 * remembered for later unloading, and one load can be scheduled after a delay counted down in
 * Update.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Linq;

namespace Framework.Core
{
    /// <summary>
    /// A component to replace Unity SceneManager and handle async scene loading/unloading and end scenes names
    /// </summary>
    /// <remarks>
    /// Unity lacks of complete asynchronous and end scenes names support 
    /// to help gameplay programmer in scene management with deeper scenes names and hierarchies
    /// </remarks>
    [AddComponentMenu("Framework/Core/SceneManager")]
    public class SceneManager : MonoBehaviour
    {
        // MARK: Parameters
        
        private static string SCENENAME_EXTRADATA_SPERATOR = "#";

        /// <summary>
        /// Filled once before the first scene loads, in build index order. That order decides which
        /// scene wins when several names share an ending.
        /// </summary>
        private static List<string> _availableSceneList;

        public string LastLoadedAdditiveSceneName { get; private set; } = null;

        /// <summary>
        /// State for the single delayed load; each DelayedLoadScene call overwrites it.
        /// </summary>
        private string _sceneToLoad;
        private float _delayTimeToLoadScene = 0;
        private LoadSceneMode _loadSceneMode;

        [SerializeField]
        private UnityEvent<string> OnSceneLoading;

        [SerializeField]
        private UnityEvent<string> OnSceneLoaded;

        [SerializeField]
        private UnityEvent<string> OnSceneUnloading;

        [SerializeField]
        private UnityEvent<string> OnSceneUnloaded;

        // MARK: Unity lifecycle

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void InitStaticAvailableScenesList()
        {
            // Runs automatically at runtime start, before the first scene's Awake calls can use
            // the list.
            _availableSceneList = GetAvailableScenes();
        }

        private void Update()
        {
            if(_delayTimeToLoadScene > 0)
            {
                _delayTimeToLoadScene -= Time.deltaTime;
                if(_delayTimeToLoadScene <= 0)
                {
                    // After firing, the timer is at zero or below, so the load is not repeated.
                    // Delayed loads run without a callback.
                    LoadScene(_sceneToLoad, _loadSceneMode, null);
                }
            }
        }

        // MARK: Public methods SceneManagement

        public void DelayedLoadScene(string sceneName, float delay, bool additive)
        {
            // Update only counts down positive values, so a delay of zero or less schedules no
            // load.
            _delayTimeToLoadScene = delay;
            _sceneToLoad = sceneName;
            _loadSceneMode = additive ? LoadSceneMode.Additive : LoadSceneMode.Single;
        }

        public void LoadScene(string sceneName, Action<string> callback)
        {
            LoadScene(sceneName, LoadSceneMode.Single, callback);
        }

        public void LoadSceneAdditive(string sceneName, Action<string> callback)
        {
            LoadScene(sceneName, LoadSceneMode.Additive, callback);
        }

        private void LoadScene(string sceneName, LoadSceneMode mode, Action<string> callback)
        {
            OnSceneLoading?.Invoke(sceneName);

            // OnSceneLoading has already been raised with the name as given. The later events and
            // the callback also receive that raw name, not the resolved one.
            string fullSceneName = GetFullSceneName(sceneName);

            // also store name in case of additive loading
            if(LoadSceneMode.Additive == mode){ this.LastLoadedAdditiveSceneName = fullSceneName; }

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            UnityEngine.Debug.Log("[SceneManager] LoadScene " + sceneName + " starts");

            var loadOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(fullSceneName, mode);
            // Unity logs an error and hands back no operation when no build scene matches.
            if (null == loadOperation) return;

            // Each closure keeps its own stopwatch, so overlapping loads are timed independently.
            loadOperation.completed += (asyncOp) =>
            {
                stopWatch.Stop();
                TimeSpan ts = stopWatch.Elapsed;
                // Formats hours, minutes, seconds and hundredths; 1.234 seconds gives
                // "00:00:01.23".
                string elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
                UnityEngine.Debug.Log("[SceneManager] LoadScene " + sceneName + " ends " + elapsedTime + " ");

                // Makes the loaded scene active in both Single and Additive mode, so objects
                // created afterwards go into it.
                UnityEngine.SceneManagement.SceneManager.SetActiveScene(UnityEngine.SceneManagement.SceneManager.GetSceneByName(fullSceneName));

                OnSceneLoaded?.Invoke(sceneName);

                callback?.Invoke(sceneName);
            };
        }

        public void UnloadScene(string sceneName, Action<string> callback)
        {
            OnSceneUnloading?.Invoke(sceneName);

            string fullSceneName = GetFullSceneName(sceneName);

            // Forgets the remembered additive scene only when it is the one being unloaded.
            if(LastLoadedAdditiveSceneName == fullSceneName)
            {
                LastLoadedAdditiveSceneName = null;
            }

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            UnityEngine.Debug.Log("[SceneManager] UnloadScene " + sceneName + " starts");

            var unloadOperation = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(fullSceneName, UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
            // Unity logs an error and hands back no operation when no such scene is loaded.
            if (null == unloadOperation) return;

            unloadOperation.completed += (asyncOp) =>
            {
                stopWatch.Stop();
                TimeSpan ts = stopWatch.Elapsed;
                string elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
                UnityEngine.Debug.Log("[SceneManager] UnloadScene " + sceneName + " ends " + elapsedTime + " ");

                OnSceneUnloaded?.Invoke(sceneName);

                callback?.Invoke(sceneName);
            };
        }

        // MARK: Public methods

        public string GetFullSceneName(string sceneName)
        {
            // check if scene exists
            string sceneNameWithoutData = GetSceneNameWithoutExtraData(sceneName);
            // Example: with build scenes "Intro" and "Level_Forest", "Forest#2" is stripped to
            // "Forest". That is not an exact name, so it resolves to "Level_Forest". A name that
            // matches nothing yields an empty string.
            if(!DoesSceneExist(sceneNameWithoutData))
            {
                // if not exists, get full scene name from its scene end name
                return GetSceneFromEndName(sceneNameWithoutData);
            }

            return sceneNameWithoutData;
        }

        public static string GetSceneNameWithoutExtraData(string sceneName)
        {
            string sceneNameWithoutExtraData = sceneName;

            if(null != sceneName)
            {
                // Only the first separator splits: "A#b#c" gives "A" here and "b#c" from
                // GetExtraData.
                int index = sceneName.IndexOf(SCENENAME_EXTRADATA_SPERATOR);
                if(index >= 0)
                {
                    sceneNameWithoutExtraData = sceneName.Substring(0, index);
                }
            }
            
            return sceneNameWithoutExtraData;
        }

        public static string GetExtraData(string sceneName)
        {
            string extraData = string.Empty;

            if(null != sceneName)
            {
                int index = sceneName.IndexOf(SCENENAME_EXTRADATA_SPERATOR);
                if(index >= 0)
                {
                    extraData = sceneName.Substring(index+SCENENAME_EXTRADATA_SPERATOR.Length);
                }
            }
            
            return extraData;
        }

        /// Gets the currently active scene
        public static Scene GetActiveScene()
        {
            return UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        }

        // MARK: private methods scenes

        private static bool DoesSceneExist(string name)
        {
            // never seems to exist w/ empty string
            if(String.IsNullOrEmpty(name)){ return false; }

            // Depends on the list built by InitStaticAvailableScenesList, and the string
            // comparison is exact and case-sensitive.
            return _availableSceneList.Contains(name);
        }

        public static List<string> GetAvailableScenes()
        {
            List<string> scenes = new List<string>();

            for(int i=0; i < UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings; i++)
            {
                string path = UnityEngine.SceneManagement.SceneUtility.GetScenePathByBuildIndex(i);

                // Keeps the text between the last slash and the last dot, so
                // "Assets/Scenes/Menu.unity" becomes "Menu".
                int slash = path.LastIndexOf("/");
                string name = path.Substring(slash + 1, path.LastIndexOf(".") - slash - 1);
                scenes.Add(name);
            }

            return scenes;
        }

        private static string GetSceneFromEndName(string end)
        {
            // Collects every build scene ending with the text and returns the first in build
            // order. "Menu" therefore picks "MainMenu" over a later "PauseMenu".
            List<string> scenes = _availableSceneList.Where(sceneName => sceneName.EndsWith(end)).ToList();
            if(scenes.Count <= 0) return string.Empty;
            return scenes[0];
        }
    }
}
