/*
 * Playable behaviour that raises an IntGameEvent with its stored int once per play of its clip.
 * OnBehaviourPlay clears _eventRaised, and the first ProcessFrame afterwards raises the event and
 * sets the flag, so later frames do nothing until the clip plays again.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    public class TimelineIntGameEventBehavior : UnityEngine.Playables.PlayableBehaviour
    {
        [SerializeField]
        private IntGameEvent _event = null;
        public IntGameEvent Event { get => _event; set => _event = value; }

        [SerializeField]
        private int _intValue = 0;
        public int IntValue { get => _intValue; set => _intValue = value; }

        bool _eventRaised;

        public override void OnBehaviourPlay(Playable playable, FrameData info)
        {
            base.OnBehaviourPlay(playable, info);
            _eventRaised = false;
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            base.ProcessFrame(playable, info, playerData);
            // With Event null the flag stays false, so nothing is raised.
            if (!_eventRaised && null != Event)
            {
                Event.Raise(_intValue);
                _eventRaised = true;
            }
        }
    }
}
