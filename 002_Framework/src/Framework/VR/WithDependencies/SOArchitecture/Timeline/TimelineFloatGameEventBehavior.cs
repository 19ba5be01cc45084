/*
 * Float counterpart of the bool behaviour. It raises the assigned FloatGameEvent with FloatValue
 * once per clip play, guarded by a flag that OnBehaviourPlay resets.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    public class TimelineFloatGameEventBehavior : PlayableBehaviour
    {
        [SerializeField] FloatGameEvent _event = default;
        [SerializeField] float _floatValue = default;

        private bool _eventRaised = false;

        public FloatGameEvent Event { get => _event; set => _event = value; }
        public float FloatValue { get => _floatValue; set => _floatValue = value; }

        public override void OnBehaviourPlay(Playable playable, FrameData info)
        {
            base.OnBehaviourPlay(playable, info);
            _eventRaised = false;
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            base.ProcessFrame(playable, info, playerData);

            // A null event is skipped without setting the flag. If Event is assigned later in the
            // same play, it still fires once on the next processed frame.
            if (!_eventRaised && null != Event)
            {
                Event.Raise(FloatValue);
                _eventRaised = true;
            }
        }
    }
}
