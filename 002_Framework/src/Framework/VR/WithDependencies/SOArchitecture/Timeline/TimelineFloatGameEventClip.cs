/*
 * Timeline clip asset for float events. CreatePlayable builds a TimelineFloatGameEventBehavior in
 * the given graph and hands it the serialized float and event, which the behaviour raises when the
 * clip plays.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    [System.Serializable]
    public class TimelineFloatGameEventClip : PlayableAsset
    {
        [SerializeField]
        private float _floatValue = default;
        [SerializeField]
        private FloatGameEvent _gameEvent = default;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<TimelineFloatGameEventBehavior>.Create(graph);

            var playableBehaviour = playable.GetBehaviour();
            playableBehaviour.FloatValue = _floatValue;
            playableBehaviour.Event = _gameEvent;
            return playable;
        }
    }
}
