/*
 * Timeline clip asset for a parameterless GameEvent. Each CreatePlayable call creates a new
 * TimelineGameEventBehavior in the graph and passes it the serialized event.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    [System.Serializable]
    public class TimelineGameEventClip : PlayableAsset
    {
        [SerializeField] private GameEvent _gameEvent = default;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<TimelineGameEventBehavior>.Create(graph);

            var playableBehaviour = playable.GetBehaviour();
            playableBehaviour.Event = _gameEvent;
            return playable;
        }
    }
}
