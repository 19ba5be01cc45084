/*
 * Wraps additive scene changes in a fade. It first checks that the target scene resolves, then
 * fades the scene's MainCameraFader toward 1. Next it may unload the last additive scene and free
 * unused assets, loads the new scene additively, and finally waits and fades back toward 0. Each
 * step starts from the completion callback of the one before, so the order holds even though
 * loading and unloading are asynchronous. Without a fader in the scene, the same sequence runs
 * with no fades and no fade delays.
 */
using System;
using System.Collections;
using System.Diagnostics;

using UnityEngine;
using UnityEngine.SceneManagement;

using Framework.Tools;

using Debug = UnityEngine.Debug;

namespace Framework.Core
{
    public class SceneManagerWithFade : SceneManager
    {
        // MARK: Parameters
 
        // fade parameters
        [SerializeField] private float _fadeDuration = 1.0f;
        [SerializeField] private float _delayBeforeFadingOut = 3.0f;
        [SerializeField] private float _fadeOutDuration = 1.0f;


        // Fading that may be in the current scene
        private MainCameraFader _screenFader;

        [Header("Fade Settings")]
        [SerializeField] private float _delayBeforeFading;
 
        // MARK: Public methods

        public void FadeThenLoadSceneAdditive(string sceneName)
        {
            StartCoroutine(FadeThenReplaceScene(null, sceneName, null));
        }

        public void FadeThenReplaceSceneAdditive(string sceneName)
        {
            // Unloads the scene stored in LastLoadedAdditiveSceneName before loading. When nothing
            // was loaded additively, this only loads.
            StartCoroutine(FadeThenReplaceScene(LastLoadedAdditiveSceneName, sceneName, null));
        }

        // MARK: Private methods

        private IEnumerator FadeThenReplaceScene(string sceneNameToUnload, string sceneNameToLoad, Action<string> callback)
        {
            Debug.Log("[SceneManagerWithFade] FadeThenReplaceScene - SceneManager.sceneCount:" + UnityEngine.SceneManagement.SceneManager.sceneCount);

            // Stops before any fade when the target neither matches a build scene name nor ends
            // one.
            if(String.IsNullOrEmpty(GetFullSceneName(sceneNameToLoad)))
            {
                Debug.LogError("[SceneManagerWithFade] FadeThenReplaceScene - the scene " + sceneNameToLoad + " doesn't exist.");
                yield break;
            }

            // The fader is searched for once and cached. If none is found, the search repeats on
            // the next call.
            if(null == _screenFader)
            {
                // Find an object of this type somewhere in the scene:
                _screenFader = FindObjectOfType<MainCameraFader>();
            }

            // Fade to black
            if(null != _screenFader)
            {
                // optionnal delay
                if(_delayBeforeFading > 0)
                {
                    yield return new WaitForSeconds(_delayBeforeFading);
                }

                if(_fadeDuration > 0)
                {
                    _screenFader.DoFade(1,_fadeDuration);
                    // The coroutine waits the same duration as the requested fade, so the unload
                    // and load begin only once that time has passed.
                    yield return new WaitForSeconds(_fadeDuration);
                }
            }

            if(!String.IsNullOrEmpty(sceneNameToUnload) && !String.IsNullOrEmpty(GetFullSceneName(sceneNameToUnload)))
            {
                // unload only the previous scene
                // don't unload the current scene should be managed by a dedicated component
                UnloadScene(sceneNameToUnload, (sceneName) => 
                {
                    var stopWatch = new Stopwatch();
                    stopWatch.Start();

                    Debug.Log("[SceneManagerWithFade] FadeThenReplaceScene - Resources.UnloadUnusedAssets() starts");
                    // The lightmap list is cleared before UnloadUnusedAssets, which frees only
                    // assets nothing references any more. The logged time covers the call itself,
                    // since its returned operation is not awaited.
                    LightmapSettings.lightmaps = null;
                    Resources.UnloadUnusedAssets();

                    stopWatch.Stop();
                    TimeSpan ts = stopWatch.Elapsed;
                    string elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
                    Debug.Log("[SceneManagerWithFade] FadeThenReplaceScene - Resources.UnloadUnusedAssets() ends " + elapsedTime + " ");
                    
                    LoadSceneAdditiveWithFadeOut(sceneNameToLoad, callback);
                });
            }
            else
            {
                LoadSceneAdditiveWithFadeOut(sceneNameToLoad, callback);
            }
        }

        private void LoadSceneAdditiveWithFadeOut(string sceneNameToLoad, Action<string> callback)
        {
            // load scene
            LoadSceneAdditive(sceneNameToLoad, (sceneName) => 
            {
                StartCoroutine(FadeAndCallback(sceneName, callback));
            });
        }

        private IEnumerator FadeAndCallback(string sceneName, Action<string> callback)
        {
            if(null != _screenFader)
            {
                // optionnal delay
                if(_delayBeforeFadingOut > 0)
                {
                    yield return new WaitForSeconds(_delayBeforeFadingOut);
                }

                // The callback is invoked right after the fade back is requested, without waiting
                // for that fade to end.
                _screenFader.DoFade(0, _fadeOutDuration);
            }

            callback?.Invoke(sceneName);
        }
    }
}
