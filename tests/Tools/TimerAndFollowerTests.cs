/*
 * Exercises time- and transform-driven helpers: timers, a look timer, a distance sensor,
 * followers, transform mirroring and a limited look-at rotator. Each test attaches the component
 * with Add and named field values, drives frames through Engine.Step or Engine.Run, and checks
 * event order or resulting transforms. The Heard helper turns a name into a UnityEvent that
 * appends that name to a shared list, so the sequence of several events can be compared in one
 * assertion.
 */
using System.Collections.Generic;
using Framework.Utils;
using Framework.Utils.Mecanism;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests.Tools
{
    public class TimerAndFollowerTests : EngineTest
    {
        private static UnityEvent Heard(List<string> heard, string name)
        {
            var e = new UnityEvent();
            e.AddListener(() => heard.Add(name));
            return e;
        }

        [Fact]
        public void TimersTickAndEndOnceOrLoop()
        {
            List<string> Timer(bool loop)
            {
                var heard = new List<string>();
                // A 1 s timer with 0.25 s ticks that starts on its own; the run lasts 2 s, long
                // enough for two full periods.
                var timer = Add<Timer>(new GameObject("timer"), ("_totalTimerDuration", 1f), ("_tickSpan", 0.25f), ("_playOnStart", true), ("_loop", loop));
                timer.OnTick.AddListener(() => heard.Add("tick"));
                timer.OnTimerEnd.AddListener(() => heard.Add("end"));
                return heard;
            }
            var looping = Timer(true);
            var once = Timer(false);

            Engine.Run(2f, 0.125f);

            // Two ticks come before each end in this run. The looping timer restarts after its
            // end, while the one-shot timer stops after its first end.
            Assert.Equal("tick tick end tick tick end", string.Join(" ", looping));
            Assert.Equal("tick tick end", string.Join(" ", once));
        }

        [Fact]
        public void DirectionTimerFiresAfterALookAndResetsPastTheWiderAngle()
        {
            var heard = new List<string>();
            var target = new GameObject("target");
            target.transform.position = new Vector3(0, 0, 5);
            var observer = new GameObject("observer");
            // The target sits straight ahead of the unrotated observer, so the look counts from
            // the first frame.
            Add<DirectionTimer>(new GameObject("timer"), ("_targetToLookTransform", target.transform), ("_observerTransform", observer.transform),
                ("_timeToLookAt", 1f), ("_onTimerReached", Heard(heard, "reached")), ("_onTimerReset", Heard(heard, "reset")));

            Engine.Run(0.875f, 0.125f);
            // Seven frames give only 0.875 s of a 1 s look, so nothing fires yet.
            Assert.Empty(heard);
            Engine.Step(0.125f);
            observer.transform.rotation = Quaternion.Euler(0, 60, 0);
            // A 60 degree turn stays inside the wider reset angle, so the look is not reset and
            // "reached" fires only once.
            Engine.Run(1f, 0.125f);
            Assert.Equal(new[] { "reached" }, heard);
            observer.transform.rotation = Quaternion.Euler(0, 180, 0);
            // Facing away for one frame exceeds the reset angle and fires "reset"; looking back
            // for a full second reaches it again.
            Engine.Step(0.125f);
            observer.transform.rotation = Quaternion.identity;
            Engine.Run(1f, 0.125f);

            Assert.Equal(new[] { "reached", "reset", "reached" }, heard);
        }

        [Fact]
        public void DistanceIsReportedWhenItMovesPastTheThreshold()
        {
            var a = new GameObject("a");
            var b = new GameObject("b");
            b.transform.position = new Vector3(2, 0, 0);
            var sensor = Add<DistanceBetweenTransform>(new GameObject("sensor"), ("_threshold", 0.5f), ("_minTimeBetweenCheck", 0.25f),
                ("_transformA", a.transform), ("_transformB", b.transform));
            var heard = new List<float>();
            Get<UnityEvent<float>>(sensor, "_onDistanceChanged").AddListener(heard.Add);

            // The first check reports the starting distance of 2.
            Engine.Run(0.25f, 0.125f);
            // Moving to 2.4 changes the distance by only 0.4, under the 0.5 threshold, so it is
            // not reported.
            b.transform.position = new Vector3(2.4f, 0, 0);
            Engine.Run(0.25f, 0.125f);
            // At 2.75 the change from the last reported value of 2 is 0.75, so the new distance is
            // reported.
            b.transform.position = new Vector3(2.75f, 0, 0);
            Engine.Run(0.25f, 0.125f);
            // Calling CalculateDistance directly reports the current distance even though it has
            // not changed.
            sensor.CalculateDistance();

            Assert.Equal(new[] { 2f, 2.75f, 2.75f }, heard);
        }

        [Fact]
        public void FollowTargetLerpsItsTransformOrDrivesItsBody()
        {
            var target = new GameObject("target");
            target.transform.position = new Vector3(10, 0, 0);
            var chaser = new GameObject("chaser");
            Add<FollowTarget>(chaser, ("_targetToFollow", target.transform), ("_followSpeed", 0.05f));
            var drone = new GameObject("drone");
            var body = drone.AddComponent<Rigidbody>();
            body.useGravity = false;
            // In physics mode the velocity is the offset times the speed: (10 - 0) × 2 = 20
            // units/s. One 0.02 s step then moves the drone 0.4.
            Add<FollowTarget>(drone, ("_targetToFollow", target.transform), ("_followType", FollowTarget.FollowType.Physic), ("_followSpeed", 2f));
            var bodiless = new GameObject("bodiless");
            // No Rigidbody is present, so physics-mode following does nothing and the object stays
            // at the origin.
            Add<FollowTarget>(bodiless, ("_targetToFollow", target.transform), ("_followType", FollowTarget.FollowType.Physic));

            Engine.Step(0.02f);
            Assert.Equal(0.9f, chaser.transform.position.x, 4);
            Near(new Vector3(20, 0, 0), body.velocity);
            Assert.Equal(0.4f, drone.transform.position.x, 4);

            Engine.Run(3f, 0.02f);
            Assert.True(Vector3.Distance(target.transform.position, drone.transform.position) < 0.05f);
            Near(Vector3.zero, bodiless.transform.position);
        }

        [Fact]
        public void MirrorCopiesTheTransformExceptFrozenAxes()
        {
            var leader = new GameObject("leader");
            leader.transform.position = new Vector3(1, 2, 3);
            leader.transform.rotation = Quaternion.Euler(0, 90, 0);
            leader.transform.localScale = new Vector3(2, 2, 2);
            var mirror = new GameObject("mirror");
            mirror.transform.position = new Vector3(0, 5, 0);
            Add<MirrorTransform>(mirror, ("_targetToMirror", leader.transform), ("_frozenAxesPosition", MirrorTransform.FrozenAxes.Y),
                ("_mirrorLocalScale", true), ("_frozenAxesScale", MirrorTransform.FrozenAxes.XZ));

            Engine.Step();

            // Y is frozen, so the mirror keeps its own height of 5 while x and z copy the leader.
            Near(new Vector3(1, 5, 3), mirror.transform.position);
            Assert.True(leader.transform.rotation == mirror.transform.rotation);
            // Freezing XZ on scale keeps the mirror's own 1 on those axes and copies only the
            // leader's y scale of 2.
            Near(new Vector3(1, 2, 1), mirror.transform.localScale);
            var unset = Add<MirrorTransform>(new GameObject("unset"));
            // A mirror with no target disables itself; SetTargetToMirror re-enables it, so the
            // next frame copies the leader's position.
            Assert.False(unset.enabled);
            unset.SetTargetToMirror(leader.transform);
            Engine.Step();
            Near(new Vector3(1, 2, 3), unset.transform.position);
        }

        [Fact]
        public void LookAtTargetStopsAtItsLimitAndReportsIt()
        {
            var heard = new List<string>();
            var turret = new GameObject("turret");
            var barrel = new GameObject("barrel");
            barrel.transform.parent = turret.transform;
            var target = new GameObject("target");
            // The target lies 90 degrees to the turret's side, beyond the ±45 degree limit, so the
            // barrel stops at 45.
            target.transform.position = new Vector3(5, 0, 0);
            var look = Add<LookAtTarget>(turret, ("_target", target.transform), ("_rotator", barrel.transform), ("_rotationAxis", Vector3.up),
                ("_rotationSpeed", 100f), ("_rotationMinMax", new Vector2(-45, 45)), ("HasReachedMaximumAngle", Heard(heard, "max")),
                ("HasReachedMinimumAngle", Heard(heard, "min")), ("RotationStartedEvent", Heard(heard, "start")),
                ("RotationStoppedEvent", Heard(heard, "stop")), ("TargetLostEvent", Heard(heard, "lost")));

            Engine.Step(0.02f);
            Assert.Equal(45f, barrel.transform.localEulerAngles.y, 3);
            Engine.Step(0.02f);
            look.ClearTarget();

            // Reaching the limit is reported before rotation starts and stops, and ClearTarget
            // reports the loss and disables the component.
            Assert.Equal(new[] { "max", "start", "stop", "lost" }, heard);
            Assert.False(look.enabled);

            var dial = new GameObject("dial");
            var hand = new GameObject("hand");
            hand.transform.parent = dial.transform;
            target.transform.position = new Vector3(-1, 1, 0);
            // A ±180 range does not clamp, so the hand reaches the 45 degrees about z asserted for
            // a target at (-1, 1, 0).
            Add<LookAtTarget>(dial, ("_target", target.transform), ("_rotator", hand.transform), ("_rotationSpeed", 100f), ("_rotationMinMax", new Vector2(-180, 180)));
            Engine.Step(0.02f);
            Assert.Equal(45f, hand.transform.localEulerAngles.z, 3);
        }
    }
}
