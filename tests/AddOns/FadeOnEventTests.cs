/*
 * Drives FadeOnEvent through simulated frames and reads the alpha of the CanvasGroup on the object
 * the main-camera fader creates. Scene loads a tagged main camera and a MainCameraFader, then adds
 * FadeOnEvent with a 1 s delay, a 2 s fade and a 1 s hold before fading back; the tests trace that
 * timeline.
 */
using Framework.Tools;
using Framework.WithDependencies.Utils;
using ScriptableObjectArchitecture;
using UnityEngine;
using Xunit;

namespace Tests.AddOns
{
    public class FadeOnEventTests : EngineTest
    {
        private GameEvent _trigger;
        private int _faded;
        private CanvasGroup _overlay;

        /// <summary>
        /// A main camera, its fader, and FadeOnEvent waiting 1 s, fading over 2 s, waiting 1 s before fading back.
        /// </summary>
        private void Scene()
        {
            _trigger = Asset<GameEvent>();
            var faded = Asset<GameEvent>();
            faded.AddListener(() => _faded++);
            Engine.Load(() =>
            {
                var camera = new GameObject("Main Camera");
                camera.tag = "MainCamera";
                camera.AddComponent<Camera>();
                new GameObject("fader").AddComponent<MainCameraFader>();
            });
            Add<FadeOnEvent>(new GameObject("fade"), ("_eventToListen", _trigger), ("_eventToFireOnFade", faded),
                ("_delayBeforeFading", 1f), ("_fadeDuration", 2f), ("_delayBeforeFadingOut", 1f));
            _overlay = GameObject.Find("MainCameraFaderObject").GetComponent<CanvasGroup>();
        }

        [Fact]
        public void EventWaitsFadesInRaisesTheFollowUpWaitsAndFadesBack()
        {
            Scene();
            _trigger.Raise();

            // From the raise: at 0.9 s still delaying, alpha 0; at 2.0 s about halfway in; at 3.0
            // s full and the follow-up raised once; at 3.9 s holding; at 4.9 s fading back; at 6.0
            // s clear and deactivated.
            Engine.Run(0.9f, 0.1f);
            Assert.Equal(0f, _overlay.alpha);
            Engine.Run(1.1f, 0.1f);
            Assert.InRange(_overlay.alpha, 0.5f, 0.7f);
            Assert.Equal(0, _faded);
            Engine.Run(1f, 0.1f);
            Assert.Equal(1f, _overlay.alpha);
            Assert.Equal(1, _faded);
            Engine.Run(0.9f, 0.1f);
            Assert.Equal(1f, _overlay.alpha);
            Engine.Run(1f, 0.1f);
            Assert.InRange(_overlay.alpha, 0.35f, 0.55f);
            Engine.Run(1.1f, 0.1f);
            Assert.Equal(0f, _overlay.alpha);
            Assert.False(_overlay.gameObject.activeSelf);
            Assert.Equal(1, _faded);
        }

        [Fact]
        public void EventsBeforeTheFadeEndsAreIgnored()
        {
            Scene();
            _trigger.Raise();
            Engine.Run(0.5f, 0.1f);
            // Raises at 0.5 s and 2.0 s land during the first fade and start nothing new, so only
            // one follow-up event is raised.
            _trigger.Raise();
            Engine.Run(1.5f, 0.1f);
            _trigger.Raise();

            Engine.Run(6f, 0.1f);

            Assert.Equal(1, _faded);
            Assert.Equal(0f, _overlay.alpha);

            // Once the FadeOnEvent object is destroyed and a frame has passed, raising the trigger
            // must log no error.
            Object.Destroy(GameObject.Find("fade"));
            Engine.Step();
            _trigger.Raise();
            Assert.DoesNotContain(Logs, log => log.type == LogType.Error);
        }
    }
}
