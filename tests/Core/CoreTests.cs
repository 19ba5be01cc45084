/*
 * Covers small framework components under simulated time: an Action with a delay and a lock, an
 * ActionList that finds actions by name, the GameManager's pause, resume and leave events, and
 * relays for logging, cursor, local translation, frame-rate and version display. It also checks
 * input relays that defer phases to a chosen update loop and animator state behaviours that raise
 * events. Tests subscribe to private UnityEvents by field name, then advance time with Engine.Run
 * or Engine.Step to see when each callback fires.
 */
using System.Collections.Generic;
using Framework.Animations;
using Framework.Core;
using Framework.DebugUI;
using Framework.Extensions;
using Framework.InputAction;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using Xunit;
using Action = Framework.Core.Action;

namespace Tests.Core
{
    public class CoreTests : EngineTest
    {
        [Fact]
        public void ActionActsNowOrAfterItsDelayUnlessLocked()
        {
            var heard = new List<object>();
            var action = Add<Action>(new GameObject("Open Door"), ("_delay", 1f), ("_playOnStart", true));
            // The listener records the argument the action acts with, which is null when it plays
            // on its own.
            Get<UnityEvent<object>>(action, "_onAct").AddListener(heard.Add);
            var list = Add<ActionList>(new GameObject("List"));
            Get<List<Action>>(list, "actionList").Add(action);

            // _playOnStart with a 1 second delay: nothing is heard at 0.9 s, and the argumentless
            // act arrives by 1.1 s.
            Engine.Run(0.9f);
            Assert.Empty(heard);
            Engine.Run(0.2f);
            Assert.Equal(new object[] { null }, heard);

            // ActRelay acts at once with "key". The list finds " open DOOR " regardless of spaces
            // and case, but that delayed play and the later PlayAction fall while the action is
            // locked.
            action.ActRelay("key");
            list.PlayActionWithDelay(" open DOOR ", 0.5f);
            action.Lock();
            Engine.Run(1f);
            list.PlayAction("Open Door");
            Assert.Equal(new object[] { null, "key" }, heard);

            action.Unlock();
            // The relayed act waits the action's 1 s delay, so cancelling at 0.5 s means "late" is
            // never heard.
            action.ActRelayWithDelay("late");
            Engine.Run(0.5f);
            action.Cancel();
            Engine.Run(1f);
            // PlayDelayedAction uses the action's own 1 s delay with no argument, which gives the
            // third, null, entry.
            list.PlayDelayedAction("open door");
            Engine.Run(1.1f);
            Assert.Equal(new object[] { null, "key", null }, heard);
        }

        [Fact]
        public void GameManagerRaisesItsEventsAndQuitsOnceAfterADelayedLeave()
        {
            var events = new List<string>();
            var manager = Add<GameManager>(new GameObject("Game"));
            foreach (var name in new[] { "Starting", "Pausing", "Resuming", "Leaving" })
            {
                Get<UnityEvent>(manager, "_onGame" + name).AddListener(() => events.Add(name));
            }
            System.Action quit = () => events.Add("Quit");
            Application.quitting += quit;
            try
            {
                // The first step raises Starting.
                Engine.Step();
                // Calling Pause twice and Resume twice raises each event once, because a repeat in
                // the same state adds nothing.
                manager.Pause();
                manager.Pause();
                Assert.True(manager.IsPaused);
                manager.Resume();
                manager.Resume();
                // The second Leave adds neither a second Leaving nor a second quit timer. One Quit
                // arrives between 0.9 s and 1.9 s.
                manager.Leave(1f);
                manager.Leave(1f);
                Engine.Run(0.9f);
                Assert.DoesNotContain("Quit", events);
                Engine.Run(1f);
                Assert.Equal(new[] { "Starting", "Pausing", "Resuming", "Leaving", "Quit" }, events);

                // Leave(0) quits immediately, adding Leaving and Quit again, which brings the
                // count to 7.
                manager.Leave(0f);
                Assert.Equal("Quit", events[events.Count - 1]);
                Assert.Equal(7, events.Count);
            }
            finally
            {
                // Application.quitting is static, so the handler is removed to keep it from
                // reaching other tests.
                Application.quitting -= quit;
            }
        }

        [Fact]
        public void SmallRelaysReachTheEngine()
        {
            var console = Add<Console>(new GameObject("Console"));
            console.Log("hello");
            console.LogWarning("careful");
            console.LogError("broken");
            // Each Console method reaches the captured Logs with its matching LogType.
            Assert.Equal(new[] { ("hello", LogType.Log), ("careful", LogType.Warning), ("broken", LogType.Error) }, Logs);

            var cursor = Add<Cursor>(new GameObject("Cursor"));
            cursor.Visible(false);
            cursor.CursorLockModeConfined();
            Assert.False(UnityEngine.Cursor.visible);
            Assert.Equal(CursorLockMode.Confined, UnityEngine.Cursor.lockState);
            // The cursor state is global, so it is restored for later tests.
            cursor.Visible(true);
            cursor.CursorLockModeNone();

            var mover = new GameObject("Mover");
            mover.transform.rotation = Quaternion.Euler(0, 90, 0);
            var wrapper = Add<TransformExtensionsWrapper>(mover);
            wrapper.TranslateX(2);
            wrapper.TranslateZ(1);
            // With the object turned 90 degrees about y, local x points to world −z and local z to
            // world x. TranslateX(2) plus TranslateZ(1) therefore moves it to (1, 0, −2).
            Assert.True(new Vector3(1, 0, -2) == mover.transform.position);

            var fps = new GameObject("Fps");
            var fpsText = fps.AddComponent<TextMeshProUGUI>();
            Add<FpsDisplay>(fps);
            var versionText = new GameObject("Version").AddComponent<TextMeshProUGUI>();
            Add<VersionNumberTextDisplayer>(versionText.gameObject, ("_text", versionText));
            // Four seconds of 0.02 s frames is 20 ms per frame, or 50 fps, printed with one
            // decimal.
            Engine.Run(4f, 0.02f);
            Assert.Equal("20.0 ms (50 fps)", fpsText.text);
            Assert.Equal(Application.version, versionText.text);
            Assert.NotEmpty(versionText.text);
        }

        [Fact]
        public void InputRelaysRaiseThePhasesInTheChosenLoop()
        {
            var go = new GameObject("Input");
            // The button raises its phases from FixedUpdate, and the stick raises its phases from
            // LateUpdate.
            var button = Add<InputActionButton>(go, ("_when", InputActionButton.When.FixedUpdate));
            var stick = Add<InputActionVector2>(go, ("_when", InputActionVector2.When.LateUpdate));
            var heard = new List<string>();
            foreach (var phase in new[] { "OnStarted", "OnPerformed", "OnCanceled" })
            {
                Get<UnityEvent>(button, phase).AddListener(() => heard.Add("button " + phase));
                Get<UnityEvent<Vector2>>(stick, phase).AddListener(value => heard.Add(phase + " " + value.x));
            }
            void Send(InputActionPhase phase, float x)
            {
                // Both relays get the same context, and its x becomes the stick's reported value.
                var context = new UnityEngine.InputSystem.InputAction.CallbackContext(phase, new Vector2(x, 0));
                button.OnInputAction(context);
                stick.OnInputAction(context);
            }

            Engine.Step(0.01f);
            Send(InputActionPhase.Started, 0.5f);
            Send(InputActionPhase.Performed, 1f);
            Engine.Step(0.005f);
            // The stick raises both phases at its next LateUpdate with the latest value, so
            // Started reports 1, not 0.5.
            Assert.Equal(new[] { "OnStarted 1", "OnPerformed 1" }, heard);
            Engine.Step(0.005f);
            // The button's phases come only on the second 0.005 s step. In the same step the stick
            // raises Performed again while the input stays performed.
            Assert.Equal(new[] { "button OnStarted", "button OnPerformed", "OnPerformed 1" }, heard.GetRange(2, 3));
            Send(InputActionPhase.Canceled, 0f);
            heard.Clear();
            Engine.Step(0.005f);
            Engine.Step(0.005f);
            // After the cancel the stick raises Canceled once and stops repeating Performed; the
            // button has not reacted yet.
            Assert.Equal(new[] { "OnCanceled 0" }, heard);
            Engine.Step(0.02f);
            // The longer step lets the fixed update deliver the button's Canceled.
            Assert.Equal(new[] { "OnCanceled 0", "button OnCanceled" }, heard);
        }

        [Fact]
        public void AnimatorStatesRaiseTheirEvents()
        {
            var onIdle = ScriptableObject.CreateInstance<RaiseEventOnAnimationState>();
            var onAttack = ScriptableObject.CreateInstance<RaiseEventOnAnimationState>();
            var controller = new RuntimeAnimatorController();
            // Idle's behaviour listens to plain state enter and exit. Attack's behaviour listens
            // to state-machine enter and exit, so moving from Slash to Thrust inside Attack raises
            // nothing new.
            controller.AddBehaviour("Idle", onIdle);
            controller.AddBehaviour("Attack", onAttack);
            var animator = new GameObject("Hero").AddComponent<Animator>();
            animator.runtimeAnimatorController = controller;
            var heard = new List<string>();
            onIdle.StateEnter.AddListener(() => heard.Add("enter idle"));
            onIdle.StateExited.AddListener(() => heard.Add("exit idle"));
            onAttack.StateMachineEnter.AddListener(() => heard.Add("enter attack"));
            onAttack.StateMachineExited.AddListener(() => heard.Add("exit attack"));

            animator.Play("Idle");
            animator.Play("Attack.Slash");
            animator.Play("Attack.Thrust");
            animator.Play("Idle");

            Assert.Equal(new[] { "enter idle", "exit idle", "enter attack", "exit attack", "enter idle" }, heard);
        }
    }
}
