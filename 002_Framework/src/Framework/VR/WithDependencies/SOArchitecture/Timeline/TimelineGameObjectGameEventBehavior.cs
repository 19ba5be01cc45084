/*
 * Raises a GameObjectGameEvent carrying a preset GameObject once each time the clip begins
 * playing. It uses the same reset-on-play, raise-on-first-frame flag as the other event
 * behaviours.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    public class TimelineGameObjectGameEventBehavior : PlayableBehaviour
    {
        [SerializeField] GameObjectGameEvent _event = default;
        /// <summary>
        /// Passed to Raise unchanged. Only Event is null-checked, so an unassigned GameObject is
        /// still passed through as null.
        /// </summary>
        [SerializeField] GameObject _goValue = default;

        private bool _eventRaised = false;

        public GameObjectGameEvent Event { get => _event; set => _event = value; }
        public GameObject GameObjectValue { get => _goValue; set => _goValue = value; }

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
                Event.Raise(GameObjectValue);
                _eventRaised = true;
            }
        }
    }
}
