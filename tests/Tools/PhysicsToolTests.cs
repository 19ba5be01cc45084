/*
 * Exercises the physics helper components against a stepped physics engine. The Body and Zone
 * helpers build gravity-free sphere bodies and box colliders, which are triggers by default. The
 * Heard helper subscribes to PhysicMethods events by field name and records "event collider-name"
 * strings. Tests run fixed 0.02 s steps and compare velocities, positions and event logs with
 * values worked out from force, mass and time.
 */
using System.Collections.Generic;
using Framework.Physic;
using Framework.Tools;
using Framework.Utils;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests.Tools
{
    public class PhysicsToolTests : EngineTest
    {
        /// <summary>
        /// Gravity is off so that only the component under test changes the velocity; kinematic
        /// bodies stay where they are placed and can still overlap triggers.
        /// </summary>
        private static Rigidbody Body(string name, Vector3 position, Vector3 velocity, bool kinematic = false)
        {
            var go = new GameObject(name);
            go.transform.position = position;
            go.AddComponent<SphereCollider>();
            var body = go.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.isKinematic = kinematic;
            body.velocity = velocity;
            return body;
        }

        private static GameObject Zone(string name, bool trigger = true)
        {
            var go = new GameObject(name);
            go.AddComponent<BoxCollider>().isTrigger = trigger;
            return go;
        }

        /// <summary>
        /// The event payload is either a Collision, named by its collider, or a bare Collider, so
        /// both cases reduce to the other object's name.
        /// </summary>
        private static List<string> Heard(PhysicMethods methods, params string[] events)
        {
            var heard = new List<string>();
            foreach (var name in events)
            {
                Get<UnityEvent<object>>(methods, name).AddListener(o =>
                    heard.Add(name + " " + (o is Collision collision ? collision.collider.name : ((Collider)o).name)));
            }
            return heard;
        }

        [Fact]
        public void ApplyForceOnStartPushesItsBodyOnce()
        {
            var crate = new GameObject("crate");
            var body = crate.AddComponent<Rigidbody>();
            body.mass = 2f;
            body.useGravity = false;
            // No timing field is set, so the default timing applies.
            Add<ApplyForce>(crate, ("_force", new Vector3(4, 0, 0)));

            Engine.Run(1f, 0.02f);

            // A single push of 4 on a 2 kg body gives 4 / 2 = 2 units/s. Over 1 s that moves it 2
            // units, while a push on every step would have kept raising the velocity.
            Near(new Vector3(2, 0, 0), body.velocity);
            Assert.Equal(2f, crate.transform.position.x, 3);
        }

        [Fact]
        public void ApplyForcePicksTheForceModeFromTimingAndMass()
        {
            // Each pushed body has mass 2 and starts moving at 3 units/s along z, which shows
            // whether a mode adds to the existing velocity or replaces it.
            Rigidbody Pushed(params (string, object)[] fields)
            {
                var body = Body("body", Vector3.zero, new Vector3(0, 0, 3));
                body.mass = 2f;
                Add<ApplyForce>(body.gameObject, fields);
                return body;
            }
            // With _when 2 the force is applied continuously: 4 / 2 kg = 2 units/s² over 1 s ends
            // at x velocity 2.
            var force = Pushed(("_when", 2), ("_force", new Vector3(4, 0, 0)));
            // Adding _massSettings 1 ignores mass, so the same force accelerates at 4 units/s² and
            // reaches 4.
            var acceleration = Pushed(("_when", 2), ("_massSettings", 1), ("_force", new Vector3(4, 0, 0)));
            // With the default timing and mass ignored, a single velocity change of 4 is added on
            // top of the existing z speed of 3.
            var velocityChange = Pushed(("_massSettings", 1), ("_force", new Vector3(4, 0, 0)));
            // The push is offset one unit along z, so besides the linear 2 units/s it adds spin
            // about y.
            var atPosition = Pushed(("_force", new Vector3(4, 0, 0)), ("_offset", new Vector3(0, 0, 1)));
            // _applicationType 1 with zero counted as a value sets rather than adds. The initial z
            // speed of 3 is cleared and the angular velocity becomes exactly (0, 1, 0), which
            // after 1 s turns the body by 1 radian (Rad2Deg ≈ 57.3 degrees) about y.
            var stopped = Pushed(("_applicationType", 1), ("_applyZeroAsForce", true), ("_torque", new Vector3(0, 1, 0)));
            var twisted = Body("twisted", Vector3.zero, Vector3.zero);
            twisted.transform.rotation = Quaternion.Euler(0, 90, 0);
            // In local space the torque on z is rotated by the body's 90 degree yaw, so it becomes
            // (1, 0, 0) in world space.
            Add<ApplyForce>(twisted.gameObject, ("_massSettings", 1), ("_isLocalSpace", true), ("_torque", new Vector3(0, 0, 1)));

            Engine.Run(1f, 0.02f);

            Assert.Equal(2f, force.velocity.x, 3);
            Assert.Equal(4f, acceleration.velocity.x, 3);
            Near(new Vector3(4, 0, 3), velocityChange.velocity);
            Near(new Vector3(2, 0, 3), atPosition.velocity);
            Near(new Vector3(0, 2, 0), atPosition.angularVelocity);
            Near(Vector3.zero, stopped.velocity);
            Near(new Vector3(0, 1, 0), stopped.angularVelocity);
            Assert.Equal(Mathf.Rad2Deg, stopped.transform.eulerAngles.y, 1);
            Near(new Vector3(1, 0, 0), twisted.angularVelocity);
        }

        [Fact]
        public void ApplyMotionAddsRatesOverTimeOrSetsValues()
        {
            var mover = new GameObject("mover");
            // OnUpdate applies position and rotation as rates per second: 8 frames of 0.125 s give
            // 0.125 per frame, 1 unit and 90 degrees in total.
            var motion = Add<ApplyMotion>(mover, ("_when", ApplyMotion.WhenApply.OnUpdate), ("_position", new Vector3(1, 0, 0)),
                ("_rotation", new Vector3(0, 90, 0)), ("_scaleType", ApplyMotion.ApplicationType.Disable));
            var deltas = new List<Vector3>();
            motion.OnApplyMotionPosition.AddListener(deltas.Add);
            var placed = new GameObject("placed");
            placed.transform.position = Vector3.one;
            // Set mode overwrites position and scale once, discarding the starting position of (1,
            // 1, 1).
            Add<ApplyMotion>(placed, ("_positionType", ApplyMotion.ApplicationType.Set), ("_position", new Vector3(0, 5, 0)),
                ("_rotationType", ApplyMotion.ApplicationType.Disable), ("_scaleType", ApplyMotion.ApplicationType.Set), ("_localScale", Vector3.one * 2));
            var frame = new GameObject("frame");
            frame.transform.rotation = Quaternion.Euler(0, 90, 0);
            var turned = new GameObject("turned");
            // _transform points the component on frame at another object. In local space the set
            // rotation is composed after frame's 90 degree yaw, giving frame rotation × Euler(0,
            // 0, 30).
            Add<ApplyMotion>(frame, ("_transform", turned.transform), ("_isLocalSpace", true), ("_positionType", ApplyMotion.ApplicationType.Disable),
                ("_rotationType", ApplyMotion.ApplicationType.Set), ("_rotation", new Vector3(0, 0, 30)), ("_scaleType", ApplyMotion.ApplicationType.Disable));

            Engine.Run(1f, 0.125f);

            Assert.Equal(1f, mover.transform.position.x, 4);
            Assert.Equal(90f, mover.transform.eulerAngles.y, 3);
            Assert.Equal(8, deltas.Count);
            Near(new Vector3(0.125f, 0, 0), deltas[0]);
            Near(new Vector3(0, 5, 0), placed.transform.position);
            Near(Vector3.one * 2, placed.transform.localScale);
            Assert.True(Quaternion.Euler(0, 90, 0) * Quaternion.Euler(0, 0, 30) == turned.transform.rotation);
        }

        [Fact]
        public void GravityScaleReplacesGravity()
        {
            var feather = new GameObject("feather");
            var body = feather.AddComponent<Rigidbody>();
            var gravity = Add<GravityScale>(feather, ("_gravityScale", 0.5f));

            Engine.Run(1f, 0.02f);
            Assert.False(body.useGravity);
            // Half of 9.81 over one second gives -4.905, and the component disables the body's
            // built-in gravity to apply its own.
            Assert.Equal(-4.905f, body.velocity.y, 3);

            gravity.ChangeGravityScale(0f);
            Engine.Run(1f, 0.02f);
            // A scale of zero adds no acceleration, so the velocity stays where the first second
            // left it.
            Assert.Equal(-4.905f, body.velocity.y, 3);

            gravity.ResetGravityScale();
            Engine.Run(1f, 0.02f);
            // Reset restores the 0.5 scale: another -4.905 on top of -4.905 reaches -9.81.
            Assert.Equal(-9.81f, body.velocity.y, 3);
        }

        [Fact]
        public void RigidbodyHierarchyHoldsEveryBodyKinematic()
        {
            var ragdoll = new GameObject("ragdoll");
            var root = ragdoll.AddComponent<Rigidbody>();
            var limb = new GameObject("limb");
            limb.transform.parent = ragdoll.transform;
            var limbBody = limb.AddComponent<Rigidbody>();
            var hierarchy = Add<RigidbodyHierarchy>(ragdoll, ("_isKinematicOnAwake", true));

            Engine.Run(0.5f, 0.02f);
            Assert.True(root.isKinematic && limbBody.isKinematic);
            // The limb is kinematic, so its world position stays at the origin during the first
            // half second.
            Near(Vector3.zero, limb.transform.position);

            hierarchy.SetKinematic(false);
            Engine.Run(0.5f, 0.02f);
            Assert.False(limbBody.isKinematic);
            // Once released, the root falls freely: 0.5 × 9.81 × 0.5² ≈ 1.23, which is below -1.
            Assert.True(ragdoll.transform.position.y < -1f);
        }

        [Fact]
        public void PhysicMethodsReportABodyPassingThroughItsTrigger()
        {
            var methods = Add<PhysicMethods>(Zone("zone"));
            var heard = Heard(methods, "_triggerEnterEvent", "_triggerStayEvent", "_triggerExitEvent");
            // Starting 2 units left and moving at 4 units/s, the ball crosses the unit box within
            // the 1 s run, overlapping it for about half a second.
            Body("ball", new Vector3(-2, 0, 0), new Vector3(4, 0, 0));

            Engine.Run(1f, 0.02f);

            Assert.Equal("_triggerEnterEvent ball", heard[0]);
            Assert.Equal("_triggerExitEvent ball", heard[heard.Count - 1]);
            // One stay report per physics step while overlapping, apart from the entry step.
            Assert.Equal(24, heard.FindAll(h => h == "_triggerStayEvent ball").Count);
        }

        [Fact]
        public void PhysicMethodsFilterByLayerTagNameOrTarget()
        {
            // Every body is kinematic at the origin, so all of them overlap every zone from the
            // first step.
            var hero = Body("Hero_1", Vector3.zero, Vector3.zero, true).gameObject;
            hero.layer = 8;
            hero.tag = "Player";
            Body("Hero", Vector3.zero, Vector3.zero, true);
            var rock = Body("Rock", Vector3.zero, Vector3.zero, true).gameObject;
            rock.layer = 8;
            List<string> Entered(params (string, object)[] filter)
            {
                return Heard(Add<PhysicMethods>(Zone("zone"), filter), "_triggerEnterEvent");
            }
            // Layer 8 matches Hero_1 and Rock whatever their names or tags.
            var byLayer = Entered(("_collisionLayerMask", (LayerMask)(1 << 8)));
            var byTag = Entered(("_tagFilter", "Player"));
            var exactName = Entered(("_nameFilter", "Hero"));
            // Turning off exact matching lets "Hero" also accept "Hero_1".
            var partialName = Entered(("_nameFilter", "Hero"), ("_matchExactName", false));
            // Rock lacks the Player tag yet is reported, so a target object takes precedence over
            // the tag filter.
            var target = Entered(("_targetObject", rock), ("_tagFilter", "Player"));

            Engine.Step(0.02f);

            Assert.Equal(new[] { "_triggerEnterEvent Hero_1", "_triggerEnterEvent Rock" }, byLayer);
            Assert.Equal(new[] { "_triggerEnterEvent Hero_1" }, byTag);
            Assert.Equal(new[] { "_triggerEnterEvent Hero" }, exactName);
            Assert.Equal(new[] { "_triggerEnterEvent Hero_1", "_triggerEnterEvent Hero" }, partialName);
            Assert.Equal(new[] { "_triggerEnterEvent Rock" }, target);
        }

        [Fact]
        public void CollisionsPassOnlyAboveTheSpeedThreshold()
        {
            // A non-trigger zone produces collision events, which pass only when the relative
            // speed exceeds 2.
            var wall = Add<PhysicMethods>(Zone("wall", false), ("_velocityMagnitudeThreshold", 2f));
            var heard = Heard(wall, "_collisionEnterEvent", "_collisionExitEvent");
            var speeds = new List<float>();
            Get<UnityEvent<object>>(wall, "_collisionEnterEvent").AddListener(o => speeds.Add(((Collision)o).relativeVelocity.magnitude));
            // Moving at 1 unit/s, the slow body hits below the threshold, so neither its enter nor
            // its exit is reported.
            Body("slow", new Vector3(-1.2f, 0, 0), new Vector3(1, 0, 0));
            Body("fast", new Vector3(0, 0, -3), new Vector3(0, 0, 5));

            Engine.Run(1f, 0.02f);

            Assert.Equal(new[] { "_collisionEnterEvent fast", "_collisionExitEvent fast" }, heard);
            // The fast body's relative velocity equals its own speed of 5, because the wall has no
            // body.
            Assert.Equal(new[] { 5f }, speeds);
        }

        [Fact]
        public void StayEventsWaitForTheirDelay()
        {
            var methods = Add<PhysicMethods>(Zone("zone"), ("_delayBetweenTriggerStayEvent", 0.25f));
            var heard = Heard(methods, "_triggerStayEvent");
            Body("guest", Vector3.zero, Vector3.zero, true);

            Engine.Run(1f, 0.02f);

            // With a 0.25 s gap between stay reports, the 50 steps of the 1 s run yield only
            // three.
            Assert.Equal(3, heard.Count);
        }

        [Fact]
        public void ChildRelaysReportToTheirParentUntilItIsDisabled()
        {
            var door = new GameObject("door");
            var sensor = Zone("sensor");
            sensor.transform.parent = door.transform;
            sensor.transform.localPosition = new Vector3(5, 0, 0);
            // The relay on the child trigger forwards its events to the PhysicMethods on the
            // parent, which has no collider of its own.
            Add<PhysicMethodsRelay>(sensor);
            var methods = Add<PhysicMethods>(door);
            var heard = Heard(methods, "_triggerEnterEvent", "_triggerExitEvent");
            var guest = Body("guest", new Vector3(5, 0, 0), Vector3.zero, true);

            Engine.Step(0.02f);
            methods.enabled = false;
            guest.transform.position = Vector3.zero;
            // The guest leaves the sensor after the parent is disabled, so no exit is recorded.
            Engine.Step(0.02f);

            Assert.Equal(new[] { "_triggerEnterEvent guest" }, heard);
        }
    }
}
