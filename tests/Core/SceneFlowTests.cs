/*
 * Drives scene flow through a build list of fake scenes, each of which creates a root object named
 * after its file, so a scene's presence is checked by finding that root. Tests cover the framework
 * SceneManager's partial-name lookup and the extra data after '#'. They also cover additive loads
 * and unloads with callbacks and events, delayed loads, lookup of build scenes during the first
 * scene's Awake, fading loads through the main camera fader, and SceneUtils together with
 * SceneManagerEvent relays.
 */
using System.Collections.Generic;
using System.IO;
using Framework.Core;
using Framework.Tools;
using Framework.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;
using SceneManager = Framework.Core.SceneManager;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

namespace Tests.Core
{
    public class SceneFlowTests : EngineTest
    {
        /// <summary>
        /// The build list, each scene holding one root object named after it.
        /// </summary>
        private static void Build(params string[] paths)
        {
            foreach (var path in paths)
            {
                UnitySceneManager.RegisterScene(path, () => new GameObject(Path.GetFileNameWithoutExtension(path) + "Root"));
            }
            // The player starts only after every scene is registered, so the build list holds all
            // of them.
            Engine.StartPlayer();
        }

        [Fact]
        public void SceneManagerLoadsByEndNameAdditivelyUnloadsAndLoadsLater()
        {
            Build("Assets/Scenes/Menu.unity", "Assets/Scenes/Levels/Level1.unity", "Assets/Scenes/Levels/Level11.unity");
            var manager = Add<SceneManager>(new GameObject("Scenes"));
            var loaded = new List<string>();
            var unloaded = new List<string>();
            Get<UnityEvent<string>>(manager, "OnSceneLoaded").AddListener(loaded.Add);
            Get<UnityEvent<string>>(manager, "OnSceneUnloaded").AddListener(unloaded.Add);
            string called = null;

            // "1" ends both Level1 and Level11, and the earlier build entry, Level1, is chosen;
            // "11" reaches Level11. An unmatched name gives an empty string, and GetExtraData
            // keeps everything after the first '#'.
            Assert.Equal("Level1", manager.GetFullSceneName("1#door"));
            Assert.Equal("Level11", manager.GetFullSceneName("11"));
            Assert.Equal("", manager.GetFullSceneName("Forest"));
            Assert.Equal("door#2", SceneManager.GetExtraData("vel1#door#2"));

            // The load completes on the next step, not during this call. The loaded scene becomes
            // active, and both the callback and OnSceneLoaded get the full request text.
            manager.LoadSceneAdditive("vel1#door", name => called = name);
            Assert.Null(GameObject.Find("Level1Root"));
            Engine.Step();
            Assert.NotNull(GameObject.Find("Level1Root"));
            Assert.Equal("Level1", UnitySceneManager.GetActiveScene().name);
            Assert.Equal("Level1", manager.LastLoadedAdditiveSceneName);
            Assert.Equal("vel1#door", called);
            Assert.Equal(new[] { "vel1#door" }, loaded);

            manager.UnloadScene("Level1", name => called = "-" + name);
            Engine.Step();
            Assert.Null(GameObject.Find("Level1Root"));
            // Unloading clears LastLoadedAdditiveSceneName, and the callback gets the plain scene
            // name.
            Assert.Null(manager.LastLoadedAdditiveSceneName);
            Assert.Equal("-Level1", called);
            Assert.Equal(new[] { "Level1" }, unloaded);

            // With false the scene loads in single mode after the 1 s delay, leaving exactly one
            // scene.
            manager.DelayedLoadScene("Menu", 1f, false);
            Engine.Run(0.9f);
            Assert.Null(GameObject.Find("MenuRoot"));
            Engine.Run(0.2f);
            Assert.NotNull(GameObject.Find("MenuRoot"));
            Assert.Equal(1, UnitySceneManager.sceneCount);
            Assert.Equal(new[] { "vel1#door", "Menu" }, loaded);
        }

        [Fact]
        public void TheFirstScenesAwakeFindsTheBuildScenes()
        {
            string found = null;
            // This scene's factory queries the manager from an awake event, showing the build
            // scenes are already known at that point.
            UnitySceneManager.RegisterScene("Assets/Start.unity", () =>
            {
                var manager = new GameObject("Scenes").AddComponent<SceneManager>();
                var awake = new GameObject("OnAwake").AddComponent<EventMethods>();
                Get<UnityEvent>(awake, "_awakeEvent").AddListener(() => found = manager.GetFullSceneName("Camp"));
            });
            UnitySceneManager.RegisterScene("Assets/Forest/Camp.unity", () => { });
            Engine.StartPlayer();
            UnitySceneManager.LoadScene("Start");
            Engine.Step();

            // Camp is found by name even though its path sits in a subfolder.
            Assert.Equal("Camp", found);
        }

        [Fact]
        public void SceneManagerWithFadeFadesReplacesThePreviousAdditiveSceneAndFadesBack()
        {
            Build("Assets/A.unity", "Assets/B.unity");
            MainCameraFader fader = null;
            SceneManagerWithFade manager = null;
            Engine.Load(() =>
            {
                var camera = new GameObject("Camera") { tag = "MainCamera" };
                camera.AddComponent<Camera>();
                fader = Add<MainCameraFader>(camera);
                // Fade in over 1 s, wait 0.5 s, then fade out over 1 s.
                manager = Add<SceneManagerWithFade>(new GameObject("Scenes"), ("_fadeDuration", 1f), ("_delayBeforeFadingOut", 0.5f), ("_fadeOutDuration", 1f));
            });
            var overlay = Get<CanvasGroup>(fader, "_fadeCanvasGroup");
            Assert.Same(Camera.main.transform, overlay.transform.parent);

            manager.FadeThenLoadSceneAdditive("A");
            Engine.Run(0.5f);
            // Halfway through the fade-in the scene is not loaded yet. It appears once the overlay
            // is fully opaque, by 1.1 s.
            Assert.InRange(overlay.alpha, 0.4f, 0.6f);
            Assert.Null(GameObject.Find("ARoot"));
            Engine.Run(0.6f);
            Assert.Equal(1f, overlay.alpha);
            Assert.NotNull(GameObject.Find("ARoot"));
            Engine.Run(2f);
            Assert.Equal(0f, overlay.alpha);
            // After the fade-out the overlay is deactivated as well as transparent.
            Assert.False(overlay.gameObject.activeSelf);

            // Replacing unloads the previous additive scene A and loads B under the same fade.
            manager.FadeThenReplaceSceneAdditive("B");
            Engine.Run(1.2f);
            Assert.Null(GameObject.Find("ARoot"));
            Assert.NotNull(GameObject.Find("BRoot"));
            Assert.Equal(1f, overlay.alpha);
            Engine.Run(2f);
            Assert.Equal(0f, overlay.alpha);
            Assert.Equal("B", manager.LastLoadedAdditiveSceneName);

            manager.FadeThenLoadSceneAdditive("C");
            Engine.Step();
            // An unknown scene name logs an error instead of loading.
            Assert.Contains(Logs, log => log.message.Contains("the scene C doesn't exist"));
        }

        [Fact]
        public void SceneUtilsUnloadAndLoadWhileSceneManagerEventRelays()
        {
            SceneUtils utils = null;
            // The Hub scene creates the SceneUtils and hands it back to the test.
            UnitySceneManager.RegisterScene("Assets/Hub.unity", () => utils = Add<SceneUtils>(new GameObject("Hub")));
            Build("Assets/Extra.unity");
            UnitySceneManager.LoadScene("Hub");
            Engine.Step();
            // The relay is added after Hub has loaded, so Hub's own load is not heard.
            var events = Add<SceneManagerEvent>(utils.gameObject);
            var heard = new List<string>();
            events.OnSceneLoadedEvent.AddListener(name => heard.Add("+" + name));
            events.OnSceneUnloadedEvent.AddListener(name => heard.Add("-" + name));

            UnitySceneManager.LoadScene("Extra", LoadSceneMode.Additive);
            Engine.Step();
            // Unloads whichever scene contains the given object, here Extra.
            utils.UnloadSceneOfObject(GameObject.Find("ExtraRoot"));
            Engine.Step();
            UnitySceneManager.LoadScene("Extra", LoadSceneMode.Additive);
            Engine.Step();
            UnitySceneManager.SetActiveScene(UnitySceneManager.GetSceneByName("Extra"));
            // Unloading the active Extra scene leaves Hub active.
            utils.UnloadCurrentActiveScene();
            Engine.Step();
            Assert.Equal(new[] { "+Extra", "-Extra", "+Extra", "-Extra" }, heard);
            Assert.Equal("Hub", UnitySceneManager.GetActiveScene().name);

            // A single-mode load replaces every scene, so Hub is no longer valid.
            utils.LoadSceneSingle("Extra");
            Engine.Step();
            Assert.NotNull(GameObject.Find("ExtraRoot"));
            Assert.False(UnitySceneManager.GetSceneByName("Hub").IsValid());
        }
    }
}
