/*
 * Checks the relays that forward a trigger. ConditionalBoolEvent and ConditionalFloatEvent choose
 * their valid or invalid UnityEvent from a variable read when the event arrives. The Vector3 and
 * Vector4 relays raise a position taken from a reference transform, or a fixed vector. Listen
 * links a GameEvent asset to a condition's OnEvent and records each relay as a string. Reference
 * builds a parented transform whose local and world positions differ, so each relay test shows
 * which of the two was sent.
 */
using System.Collections.Generic;
using Framework.VR.WithDependencies.SOArchitecture;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests.AddOns
{
    public class EventRelayTests : EngineTest
    {
        /// <summary>
        /// A GameEventListener whose response calls the condition's OnEvent; counts what it relays.
        /// </summary>
        private static (GameEvent trigger, List<string> fired) Listen(AbstractConditionalEvent condition)
        {
            var trigger = Asset<GameEvent>();
            var fired = new List<string>();
            // The two relay events are private fields, fetched by name; the list keeps the order
            // in which they fire.
            Get<UnityEvent>(condition, "_condValidEventToRelay").AddListener(() => fired.Add("valid"));
            Get<UnityEvent>(condition, "_condInvalidEventToRelay").AddListener(() => fired.Add("invalid"));
            Add<GameEventListener>(condition.gameObject, ("_event", trigger)).Response.AddListener(condition.OnEvent);
            return (trigger, fired);
        }

        [Fact]
        public void ConditionalBoolEventFiresOneRelayPerEvent()
        {
            var flag = Asset<BoolVariable>(v => v.Value = true);
            var (trigger, fired) = Listen(Add<ConditionalBoolEvent>(new GameObject("cond"), ("_boolCondition", flag)));

            trigger.Raise();
            // The flag changes between raises, so the second relay shows the condition is read at
            // each event, not fixed at setup.
            flag.Value = false;
            trigger.Raise();

            Assert.Equal(new[] { "valid", "invalid" }, fired);
        }

        /// <summary>
        /// Each comparison meets a threshold of 5 with one passing and one failing value, including
        /// the edge: 5 fails LessThan and MoreThan but passes both OrEqual forms.
        /// </summary>
        [Theory]
        [InlineData(ConditionalFloatEvent.FloatCondition.LessThan, 4f, "valid")]
        [InlineData(ConditionalFloatEvent.FloatCondition.LessThan, 5f, "invalid")]
        [InlineData(ConditionalFloatEvent.FloatCondition.LessOrEqualThan, 5f, "valid")]
        [InlineData(ConditionalFloatEvent.FloatCondition.LessOrEqualThan, 6f, "invalid")]
        [InlineData(ConditionalFloatEvent.FloatCondition.MoreThan, 6f, "valid")]
        [InlineData(ConditionalFloatEvent.FloatCondition.MoreThan, 5f, "invalid")]
        [InlineData(ConditionalFloatEvent.FloatCondition.MoreOrEqualThan, 5f, "valid")]
        [InlineData(ConditionalFloatEvent.FloatCondition.MoreOrEqualThan, 4f, "invalid")]
        public void ConditionalFloatEventComparesTheVariableWithItsThreshold(ConditionalFloatEvent.FloatCondition condition, float value, string expected)
        {
            var variable = Asset<FloatVariable>(v => v.Value = value);
            var (trigger, fired) = Listen(Add<ConditionalFloatEvent>(new GameObject("cond"), ("_floatVariable", variable),
                ("_condition", condition), ("_valueToCompare", 5f)));

            trigger.Raise();

            Assert.Equal(new[] { expected }, fired);
        }

        private static Transform Reference()
        {
            // Parent at (10, 0, 0) with no rotation and unit scale, child at local (1, 2, 3): the
            // child's world position is (11, 2, 3).
            var parent = new GameObject("parent");
            parent.transform.position = new Vector3(10f, 0f, 0f);
            var child = new GameObject("child");
            child.transform.parent = parent.transform;
            child.transform.localPosition = new Vector3(1f, 2f, 3f);
            return child.transform;
        }

        [Fact]
        public void Vector3GameEventRelayRaisesTheReferenceWorldPosition()
        {
            var evt = Asset<Vector3GameEvent>();
            var heard = new List<Vector3>();
            evt.AddListener(heard.Add);
            var relay = Add<Vector3GameEventRelay>(new GameObject("relay"), ("_event", evt), ("_referenceTransform", Reference()));

            relay.Raise();

            Near(new Vector3(11f, 2f, 3f), Assert.Single(heard));
        }

        [Fact]
        public void Vector4GameEventRelayRaisesTheReferenceWorldPositionWithW()
        {
            var evt = Asset<Vector4GameEvent>();
            var heard = new List<Vector4>();
            evt.AddListener(heard.Add);
            var relay = Add<Vector4GameEventRelay>(new GameObject("relay"), ("_event", evt), ("_referenceTransform", Reference()));

            relay.Raise();

            // The relayed Vector4 carries the world position in x, y and z, and the test expects 5
            // in w.
            Near(new Vector4(11f, 2f, 3f, 5f), Assert.Single(heard));
        }

        [Fact]
        public void RelaysGiveTheLocalPositionOrTheirFixedVector()
        {
            var evt3 = Asset<Vector3GameEvent>();
            var evt4 = Asset<Vector4GameEvent>();
            var heard3 = new List<Vector3>();
            var heard4 = new List<Vector4>();
            evt3.AddListener(heard3.Add);
            evt4.AddListener(heard4.Add);
            var go = new GameObject("relays");
            // With _useReferenceWorldPosition false, both relays send the child's local (1, 2, 3)
            // instead of (11, 2, 3).
            Add<Vector3GameEventRelay>(go, ("_event", evt3), ("_referenceTransform", Reference()), ("_useReferenceWorldPosition", false)).Raise();
            Add<Vector4GameEventRelay>(go, ("_event", evt4), ("_referenceTransform", Reference()), ("_useReferenceWorldPosition", false)).Raise();
            // Without a reference transform the relays send their fixed vectors as set.
            Add<Vector3GameEventRelay>(go, ("_event", evt3), ("_v3ToRelay", new Vector3(7f, 8f, 9f))).Raise();
            Add<Vector4GameEventRelay>(go, ("_event", evt4), ("_v4ToRelay", new Vector4(7f, 8f, 9f, 1f))).Raise();

            // Assert.Equal compares exactly through Equals, which holds because local positions
            // and fixed vectors pass through unchanged; each pair of relays raises the same event
            // asset in order.
            Assert.Equal(new[] { new Vector3(1f, 2f, 3f), new Vector3(7f, 8f, 9f) }, heard3);
            Assert.Equal(new[] { new Vector4(1f, 2f, 3f, 5f), new Vector4(7f, 8f, 9f, 1f) }, heard4);
        }
    }
}
