/*
 * Runtime side of a Timeline clip that raises a BoolGameEvent with a preset value once each time
 * the clip starts playing. The clip asset fills in the event and the value.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    public class TimelineBoolGameEventBehavior : PlayableBehaviour
    {
        [SerializeField] BoolGameEvent _event = default;
        [SerializeField] bool _boolValue = default;

        /// <summary>
        /// Limits ProcessFrame to a single raise, on the first processed frame. OnBehaviourPlay
        /// clears it, so replaying or re-entering the clip raises the event again.
        /// </summary>
        private bool _eventRaised = false;

        public BoolGameEvent Event { get => _event; set => _event = value; }
        public bool BoolValue { get => _boolValue; set => _boolValue = value; }

        public override void OnBehaviourPlay(Playable playable, FrameData info)
        {
            base.OnBehaviourPlay(playable, info);
            _eventRaised = false;
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            base.ProcessFrame(playable, info, playerData);

            if (!_eventRaised && null != Event)
            {
                Event.Raise(BoolValue);
                _eventRaised = true;
            }
        }
    }
}
