/*
 * Exercises small gameplay utility components through the EngineTest base. Each test builds bare
 * GameObjects, attaches the component under test with Add and a list of named field values, and
 * wires UnityEvent listeners into a list. It then drives frames with Engine.Step or Engine.Run and
 * asserts the order and content of what was heard. Unity's bool conversion on Object is used
 * throughout, so a destroyed component or GameObject tests false.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.Tools;
using Framework.Tools.Conditions;
using Framework.Utils;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests.Tools
{
    public class ObjectUtilityTests : EngineTest
    {
        [Fact]
        public void DestroyTargetRemovesComponentsAndObjectsLater()
        {
            var crate = new GameObject("crate");
            var sound = crate.AddComponent<AudioSource>();
            var destroyer = Add<DestroyTarget>(new GameObject("destroyer"), ("targetGameObject", crate));

            // Component destruction is deferred, so the AudioSource still tests true until one
            // frame has been stepped.
            destroyer.DestroyComponent(sound);
            Assert.True(sound);
            Engine.Step(0.125f);
            Assert.False(sound);
            // With a 1 s delay, seven 0.125 s frames (0.875 s) leave the crate alive, and the
            // eighth frame brings the total to 1 s and removes it.
            destroyer.DestroyGameObjectWidthDelay(1f);
            Engine.Run(0.875f, 0.125f);
            Assert.True(crate);
            Engine.Step(0.125f);
            Assert.False(crate);
        }

        [Fact]
        public void FindGameObjectAndAssignSearchesActiveObjectsByNameOrTag()
        {
            var player = new GameObject("Player") { tag = "Hero" };
            var heard = new List<string>();
            // Builds a finder with the given mode and target, and routes both outcomes into the
            // shared heard list so their order across finders can be compared.
            FindGameObjectAndAssign Finder(FindGameObjectAndAssign.SearchType by, string what)
            {
                var finder = Add<FindGameObjectAndAssign>(new GameObject("finder"), ("_searchBy", by), ("_targetNameOrTag", what));
                Get<UnityEvent<GameObject>>(finder, "_found").AddListener(go => heard.Add(go.name));
                Get<UnityEvent<string>>(finder, "_didntFind").AddListener(missing => heard.Add("missing " + missing));
                return finder;
            }
            var byName = Finder(FindGameObjectAndAssign.SearchType.Name, "Player");
            Finder(FindGameObjectAndAssign.SearchType.Tag, "Hero");
            Finder(FindGameObjectAndAssign.SearchType.Name, "Ghost");

            // The first frame makes all three finders search in creation order, giving "Player" by
            // name, "Player" by tag and "missing Ghost".
            Engine.Step();
            player.SetActive(false);
            // A manual search after deactivation reports the object as missing, which shows that
            // inactive objects are skipped.
            byName.Search();

            Assert.Equal(new[] { "Player", "Player", "missing Ghost", "missing Player" }, heard);
        }

        [Fact]
        public void RandomizedActivationKeepsOneObjectOn()
        {
            // A fixed seed keeps the random sequence the same on every run.
            Random.InitState(7);
            var props = Enumerable.Range(0, 3).Select(i => new GameObject("prop" + i)).ToList();
            props.ForEach(p => p.SetActive(false));
            // Because _applyOnEnable is true, one prop is already active before the first
            // ActivateRandomly call, so the first Assert.Single passes.
            var picker = Add<RandomizedObjectActivation>(new GameObject("picker"), ("_gameObjects", props), ("_applyOnEnable", true));
            var picked = new HashSet<GameObject>();

            for (int i = 0; i < 30; i++)
            {
                // Assert.Single checks that exactly one prop is active each round, and returns it
                // for the coverage set.
                picked.Add(Assert.Single(props, p => p.activeSelf));
                picker.ActivateRandomly();
            }

            // Thirty rounds over three props are expected to reach every prop with this seed.
            Assert.Equal(3, picked.Count);
        }

        [Fact]
        public void RandomizedSoundGathersChildSourcesAndPlaysOne()
        {
            var speaker = new GameObject("speaker");
            var sources = Enumerable.Range(0, 3).Select(i =>
            {
                var child = new GameObject("voice" + i);
                child.transform.parent = speaker.transform;
                return child.AddComponent<AudioSource>();
            }).ToList();
            var sound = Add<RandomizedSound>(speaker, ("_forceVolumeOnStart", true), ("_forcedVolume", 0.3f));

            sound.Play();

            // Every child source gets the forced 0.3 volume, not only the one that plays.
            Assert.All(sources, source => Assert.Equal(0.3f, source.volume));
            Assert.Single(sources, source => source.isPlaying);
        }

        [Fact]
        public void AnimatorHelperDrivesItsOneParameter()
        {
            var door = new GameObject("door");
            var animator = door.AddComponent<Animator>();
            var helper = Add<AnimatorHelper>(door, ("_key", "Open"));

            // The same "Open" key serves both parameter kinds, since the helper holds a single
            // key.
            helper.SetBool(true);
            Assert.True(animator.GetBool("Open"));
            helper.SetInteger(3);
            Assert.Equal(3, animator.GetInteger("Open"));
        }

        [Fact]
        public void EventMethodsRelayLifecycleAndFocus()
        {
            var heard = new List<string>();
            // Returns an event that records its name when invoked, so each lifecycle slot can be
            // told apart in the output.
            UnityEvent Heard(string name)
            {
                var e = new UnityEvent();
                e.AddListener(() => heard.Add(name));
                return e;
            }
            var app = new GameObject("app");
            Add<EventMethods>(app, ("_awakeEvent", Heard("awake")), ("_enableEvent", Heard("enable")), ("_startEvent", Heard("start")),
                ("_disableEvent", Heard("disable")), ("_destroyEvent", Heard("destroy")), ("_appLostFocusEvent", Heard("lost")), ("_appGetFocusEvent", Heard("focus")));

            // The first frame runs awake, enable and start in that order.
            Engine.Step();
            Engine.SendApplicationFocus(false);
            Engine.SendApplicationFocus(true);
            // Destroying the object fires disable before destroy, and both land on the following
            // step.
            Object.Destroy(app);
            Engine.Step();

            Assert.Equal(new[] { "awake", "enable", "start", "lost", "focus", "disable", "destroy" }, heard);
        }

        [Fact]
        public void StringListConditionPassesOnlyWithEveryRequiredValue()
        {
            var results = new List<bool>();
            // With _checkAfterEveryModification true, every SetValue or RemoveValue raises exactly
            // one of the two events.
            var checker = Add<StringListConditionChecker>(new GameObject("lock"), ("_requiredValues", new List<string> { "red", "blue" }), ("_checkAfterEveryModification", true));
            checker.OnConditionsFullfilled.AddListener(() => results.Add(true));
            checker.OnConditionsFailed.AddListener(() => results.Add(false));

            checker.SetValue("red");
            checker.SetValue("green");
            checker.SetValue("blue");
            checker.SetValue("blue");
            checker.RemoveValue("red");

            // Trace: red alone fails, and adding green still lacks blue. Adding blue passes even
            // though the extra green is present, a duplicate blue still passes, and removing red
            // fails again.
            Assert.Equal(new[] { false, false, true, true, false }, results);
        }
    }
}
