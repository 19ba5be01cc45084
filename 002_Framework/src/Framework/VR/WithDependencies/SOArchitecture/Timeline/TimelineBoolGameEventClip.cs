/*
 * Timeline clip asset that holds the inspector-set event and bool value. Each CreatePlayable call
 * creates a TimelineBoolGameEventBehavior playable in the given graph and copies both fields into
 * it.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    [System.Serializable]
    public class TimelineBoolGameEventClip : PlayableAsset
    {
        [SerializeField] private bool _boolValue = default;
        [SerializeField] private BoolGameEvent _gameEvent = default;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<TimelineBoolGameEventBehavior>.Create(graph);

            var playableBehaviour = playable.GetBehaviour();
            playableBehaviour.BoolValue = _boolValue;
            playableBehaviour.Event = _gameEvent;
            return playable;
        }
    }
}
