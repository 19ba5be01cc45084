/*
 * Playable behaviour that raises a Vector3GameEvent with the stored vector once per clip play.
 * Each play starts with OnBehaviourPlay clearing _eventRaised. After that, ProcessFrame raises at
 * most once, on the first frame that finds Event assigned.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    public class TimelineVector3GameEventBehavior : UnityEngine.Playables.PlayableBehaviour
    {
        [SerializeField]
        private Vector3GameEvent _event = null;
        public Vector3GameEvent Event { get => _event; set => _event = value; }

        [SerializeField]
        private Vector3 _vectorValue = Vector3.zero;
        public Vector3 Vector3Value { get => _vectorValue; set => _vectorValue = value; }


        bool _eventRaised;

        public override void OnBehaviourPlay(Playable playable, FrameData info)
        {
            base.OnBehaviourPlay(playable, info);
            _eventRaised = false;
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            base.ProcessFrame(playable, info, playerData);
            // Replaying the clip calls OnBehaviourPlay again, which allows one more raise.
            if (!_eventRaised && null != Event)
            {
                Event.Raise(_vectorValue);
                _eventRaised = true;
            }
        }
    }
}
