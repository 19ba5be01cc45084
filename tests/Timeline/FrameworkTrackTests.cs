/*
 * Plays timelines built in code against small scenes to check the framework's clip types. These
 * cover object activation, animator parameters, pooled spawning with limits and seeds, blended
 * text switching, and time-machine markers, jumps and pauses. Each test creates a track and adds
 * clips with Clip or the Wave and Machine helpers. It then passes any binding or exposed reference
 * to Director and advances the engine. SpawnScene builds the pool, area and spawn manager that
 * spawn tracks bind to.
 */
using System.Collections.Generic;
using Framework.Area;
using Framework.Pool;
using Framework.SerializableDic;
using Framework.Spawn;
using Framework.Timeline.Activation;
using Framework.Timeline.Animator;
using Framework.Timeline.Spawn;
using Framework.Timeline.TextSwitcher;
using Framework.Timeline.TimeMachine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using Xunit;

namespace Tests.Timeline
{
    public class FrameworkTrackTests : TimelineTest
    {
        [Fact]
        public void ActivationClipsSwitchTheObjectOffThenKeepItOn()
        {
            var door = new GameObject("Door");
            var track = Timeline.CreateTrack<ActivationTrack>("Door");
            Clip<ObjectActivationClip>(track, 0, 1, ("_activationStatusToApply", false));
            Clip<ObjectActivationClip>(track, 1, 1, ("_activationStatusToApply", true), ("_maintainActivationStatus", true));
            Director(d => d.SetGenericBinding(track, door));

            Engine.Step();
            Assert.False(door.activeSelf);
            // Applied once: the first clip leaves a later change alone.
            door.SetActive(true);
            Engine.Step();
            Assert.True(door.activeSelf);
            door.SetActive(false);
            Engine.Run(1f);
            Assert.True(door.activeSelf);
            // Maintained: the second clip puts it back every frame.
            door.SetActive(false);
            Engine.Step();
            Assert.True(door.activeSelf);
        }

        [Fact]
        public void AnimatorClipsSetATriggerOnceAndAFloatEveryFrame()
        {
            var animator = Add<Animator>(new GameObject("Hero"));
            var track = Timeline.CreateTrack<AnimatorTrack>("Hero");
            // Both clips cover the first two seconds; only the trigger clip is limited to a single
            // application.
            Clip<AnimatorClip>(track, 0, 2, ("_parameterName", "Jump"), ("_parameterType", AnimatorControllerParameterType.Trigger), ("_applyOnlyOnce", true));
            Clip<AnimatorClip>(track, 0, 2, ("_parameterName", "Speed"), ("_parameterType", AnimatorControllerParameterType.Float), ("_floatParameterValue", 2.5f));
            Director(d => d.SetGenericBinding(track, animator));

            Engine.Step();
            Assert.True(animator.GetBool("Jump"));
            Assert.Equal(2.5f, animator.GetFloat("Speed"));
            // A transition consumes the trigger; a script moves the float.
            animator.SetBool("Jump", false);
            animator.SetFloat("Speed", 0f);
            Engine.Step();
            Assert.False(animator.GetBool("Jump"));
            Assert.Equal(2.5f, animator.GetFloat("Speed"));
        }

        /// <summary>
        /// Builds a pool holding one inactive Enemy prefab, a sphere area named Gate registered
        /// with the area manager, and a spawn manager wired to both; the tuple hands tests the
        /// pieces they assert on.
        /// </summary>
        private (SpawnManager spawner, PoolManager pool, Area gate) SpawnScene()
        {
            var prefab = new GameObject("Enemy");
            prefab.SetActive(false);
            var pool = Add<PoolManager>(new GameObject("Pool"), ("_prefabs", new List<Poolable> { Add<Poolable>(prefab) }));
            var gate = Add<SphereArea>(new GameObject("Gate"));
            var areas = Add<AreaManager>(new GameObject("Areas"), ("_areas", new List<Area> { gate }));
            var spawner = Add<SpawnManager>(new GameObject("Spawner"), ("_poolManager", pool), ("_areaManager", areas));
            return (spawner, pool, gate);
        }

        /// <summary>
        /// Adds a spawn clip from time 0 that places the Enemy type in the Gate area, with its
        /// amount range and an interval mode that defaults to equal spacing.
        /// </summary>
        private static void Wave(SpawnTrack track, double duration, Vector2 amount, SpawnClip.SpawnInterval interval = SpawnClip.SpawnInterval.equal)
        {
            Clip<SpawnClip>(track, 0, duration, ("_types", new List<string> { "Enemy" }), ("_areas", new List<string> { "Gate" }),
                ("_amountMinMax", amount), ("_spawnInterval", interval));
        }

        [Fact]
        public void SpawnClipSpawnsItsAmountSpreadOverTheClip()
        {
            var (spawner, pool, gate) = SpawnScene();
            var track = Timeline.CreateTrack<SpawnTrack>("Wave");
            Wave(track, 3, new Vector2(3, 3));
            Director(d => d.SetGenericBinding(track, spawner));

            // Three spawns spread evenly over three seconds give one by 0.5 s and all three by 3.5
            // s, numbered in spawn order and parented to the gate.
            Engine.Run(0.5f);
            Assert.Single(pool.GetOutsideThePoolObjectsByType("Enemy"));
            Engine.Run(3f);
            var spawned = pool.GetOutsideThePoolObjectsByType("Enemy");
            Assert.Equal(new[] { "Enemy#1", "Enemy#2", "Enemy#3" }, spawned.ConvertAll(p => p.name));
            Assert.All(spawned, p => Assert.Same(gate.transform, p.transform.parent));
        }

        [Fact]
        public void PopulationLimitHoldsWithinItsClipAndIsClearedAtItsEnd()
        {
            var (spawner, pool, _) = SpawnScene();
            var track = Timeline.CreateTrack<SpawnTrack>("Wave");
            // The limit clip caps Enemy at 2 for 2.5 s and resets at its end. The four-enemy wave
            // reaches only two while capped, and the limit reads -1 once cleared. The wave ends
            // with three, so the spawn refused under the cap is not made up.
            Clip<SpawnPopulationLimitClip>(track, 0, 2.5, ("_limits", new SerializableDic<string, int> { { "Enemy", 2 } }), ("_resetAtClipEnd", true));
            Wave(track, 4, new Vector2(4, 4));
            Director(d => d.SetGenericBinding(track, spawner));

            Engine.Run(2.2f);
            Assert.Equal(2, spawner.GetLimit("Enemy"));
            Assert.Equal(2, pool.GetOutsideThePoolObjectsByType("Enemy").Count);
            Engine.Run(2f);
            Assert.Equal(-1, spawner.GetLimit("Enemy"));
            Assert.Equal(3, pool.GetOutsideThePoolObjectsByType("Enemy").Count);
        }

        [Fact]
        public void SeededSpawnTrackReplaysTheSameSchedule()
        {
            var (spawner, _, _) = SpawnScene();
            var track = Timeline.CreateTrack<SpawnTrack>("Wave");
            // Seed 7 on the track fixes the random schedule, so a second play records the same
            // spawn times; NotEmpty keeps two empty lists from passing.
            Set(track, "_seed", 7);
            Wave(track, 2, new Vector2(1, 9), SpawnClip.SpawnInterval.random);
            var director = Director(d => d.SetGenericBinding(track, spawner));
            var times = new List<double>();
            Get<UnityEvent<GameObject>>(spawner, "OnSpawned").AddListener(go => times.Add(director.time));

            Engine.Run(2.1f);
            var first = times.ToArray();
            times.Clear();
            director.Play();
            Engine.Run(2.1f);
            Assert.NotEmpty(first);
            Assert.Equal(first, times);
        }

        [Fact]
        public void TextSwitcherBlendsOverlappingClipsAndRestoresTheText()
        {
            var label = Add<TextMeshProUGUI>(new GameObject("Label"));
            label.text = "Idle";
            var track = Timeline.CreateTrack<TextMeshProSwitcherTrack>("Label");
            foreach (var (start, color, size, text) in new[] { (0.0, Color.red, 20f, "A"), (1.0, Color.blue, 40f, "B") })
            {
                // Each clip's template holds the colour, size and text to apply; A covers 0 to 2 s
                // and B covers 1 to 3 s, so they overlap for one second.
                var template = Get<TextMeshProSwitcherBehaviour>(Clip<TextMeshProSwitcherClip>(track, start, 2), "_template");
                Set(template, "_color", color);
                Set(template, "_fontSize", size);
                Set(template, "_text", text);
            }
            var director = Director(d => d.SetGenericBinding(track, label));

            Engine.Step();
            Assert.Equal(("A", 20f), (label.text, label.fontSize));
            Assert.True(Color.red == label.color);
            // A fades out over the overlap while B fades in: weights 0.25 and 0.75.
            director.time = 1.75;
            Engine.Step();
            // Numbers mix by weight: size 0.25 × 20 + 0.75 × 40 = 35, and colour 0.25 red + 0.75
            // blue; the text shown is B's.
            Assert.Equal(("B", 35f), (label.text, label.fontSize));
            Assert.True(new Color(0.25f, 0f, 0.75f) == label.color);

            // Stopping restores what the label had before the track ran: the Idle text and
            // TextMeshPro's default size of 36 and white colour.
            director.Stop();
            Assert.Equal(("Idle", 36f), (label.text, label.fontSize));
            Assert.True(Color.white == label.color);
        }

        /// <summary>
        /// Adds a half-second time-machine clip at the given start with the given fields, then sets
        /// its action.
        /// </summary>
        private static void Machine(TimeMachineTrack track, double start, TimeMachineBehaviour.TimeMachineAction action, params (string field, object value)[] fields)
        {
            var clip = Clip<TimeMachineClip>(track, start, 0.5, fields);
            Set(clip, "_action", action);
        }

        [Fact]
        public void TimeMachineJumpsBackToItsMarkerEachTimeThrough()
        {
            var track = Timeline.CreateTrack<TimeMachineTrack>("Loop");
            Machine(track, 1, TimeMachineBehaviour.TimeMachineAction.Marker, ("_markerLabel", "loop"));
            Machine(track, 2, TimeMachineBehaviour.TimeMachineAction.JumpToMarker, ("_markerToJumpTo", "loop"));
            var director = Director(d => { });

            // The jump clip at 2 s sends time back to the marker at 1 s, and again on the next
            // pass, so playback keeps looping between 1 and 2 s.
            Engine.Run(2.1f);
            Assert.InRange(director.time, 1.0, 1.1);
            Engine.Run(1f);
            Assert.InRange(director.time, 1.0, 1.1);
            Assert.Equal(PlayState.Playing, director.state);
        }

        [Fact]
        public void AJumpToAMissingMarkerIsLoggedAndTheTimelinePlaysOn()
        {
            var track = Timeline.CreateTrack<TimeMachineTrack>("Loop");
            Machine(track, 1, TimeMachineBehaviour.TimeMachineAction.JumpToMarker, ("_markerToJumpTo", "nowhere"));
            Machine(track, 3, TimeMachineBehaviour.TimeMachineAction.Marker, ("_markerLabel", "end"));
            var director = Director(d => { });

            // The jump to an unknown label logs a KeyNotFoundException, and the timeline carries
            // on to about 2 s without jumping or stopping.
            Engine.Run(2f);

            Assert.Contains(Logs, log => log.type == LogType.Exception && log.message.StartsWith("KeyNotFoundException"));
            Logs.Clear();
            Assert.InRange(director.time, 1.9, 2.1);
            Assert.Equal(PlayState.Playing, director.state);
        }

        private static ExposedReference<Checker> Exposed(string name)
        {
            return new ExposedReference<Checker> { exposedName = name };
        }

        [Fact]
        public void JumpToTimeWaitsForItsChecker()
        {
            var gate = Add<Checker>(new GameObject("Gate"));
            var track = Timeline.CreateTrack<TimeMachineTrack>("Loop");
            Machine(track, 1, TimeMachineBehaviour.TimeMachineAction.JumpToTime, ("_timeToJumpTo", 0.25f),
                ("_condition", TimeMachineBehaviour.TimeMachineCondition.CheckerIsTrue), ("_checker", Exposed("gate")));
            var director = Director(d => d.SetReferenceValue("gate", gate));

            // While the checker is false, the clip at 1 s lets time run on; once it turns true,
            // the next frames jump back to 0.25.
            Engine.Run(1.3f);
            Assert.InRange(director.time, 1.2, 1.3);
            gate.UpdateValue(true);
            Engine.Step();
            Engine.Step();
            Assert.Equal(0.25, director.time);
        }

        [Fact]
        public void PauseWaitsForEveryCheckerOfTheCompositeAndHoldsUntilResumed()
        {
            var gates = new GameObject("Gates");
            var composite = Add<CheckerComposite>(gates);
            var open = new GameObject("Open");
            var shut = new GameObject("Shut");
            open.transform.SetParent(gates.transform);
            shut.transform.SetParent(gates.transform);
            Add<Checker>(open, ("currentValue", true));
            var last = Add<Checker>(shut);
            var track = Timeline.CreateTrack<TimeMachineTrack>("Pause");
            // The pause clip runs from 1 to 3 s, and the marker clip at 3.5 s extends the timeline
            // to 4 s.
            Clip<TimeMachineClip>(track, 1, 2, ("_action", TimeMachineBehaviour.TimeMachineAction.Pause),
                ("_condition", TimeMachineBehaviour.TimeMachineCondition.CheckerIsTrue), ("_checker", Exposed("gates")));
            Machine(track, 3.5, TimeMachineBehaviour.TimeMachineAction.Marker);
            var director = Director(d => d.SetReferenceValue("gates", composite));

            // At 1.5 s one child checker is still false, so the composite holds off the pause.
            // Turning the last one true pauses on the next step, and time then stays frozen.
            Engine.Run(1.5f);
            Assert.Equal(PlayState.Playing, director.state);
            last.UpdateValue(true);
            Engine.Step();
            double pausedAt = director.time;
            Engine.Run(0.5f);
            Assert.Equal(PlayState.Paused, director.state);
            Assert.Equal(pausedAt, director.time);

            // After Resume the timeline plays on for a full second, although it is still inside
            // the pause clip with every checker true, so the pause is not applied again.
            director.Resume();
            Engine.Run(1f);
            Assert.Equal(PlayState.Playing, director.state);
            Assert.True(director.time > pausedAt + 0.9);
        }
    }
}
