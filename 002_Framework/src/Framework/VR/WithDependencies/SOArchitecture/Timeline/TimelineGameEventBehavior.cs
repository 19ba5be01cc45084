/*
 * Raises a parameterless GameEvent once per clip play. OnBehaviourPlay clears the flag, and the
 * first ProcessFrame with an assigned event raises it and sets the flag.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    public class TimelineGameEventBehavior : PlayableBehaviour
    {
        [SerializeField] private GameEvent _event = default;
        private bool _eventRaised = false;

        public GameEvent Event { get => _event; set => _event = value; }

        public override void OnBehaviourPlay(Playable playable, FrameData info)
        {
            base.OnBehaviourPlay(playable, info);
            _eventRaised = false;
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            base.ProcessFrame(playable, info, playerData);

            // Without the flag, the event would be raised on every frame the clip is active.
            if (!_eventRaised && null != Event)
            {
                Event.Raise();
                _eventRaised = true;
            }
        }
    }
}
