/*
 * Timeline clip asset storing a string and a StringGameEvent. Each CreatePlayable call builds a
 * TimelineStringGameEventBehavior playable in the graph and hands it both, so the clip raises that
 * string once per play.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    [System.Serializable]
    public class TimelineStringGameEventClip : UnityEngine.Playables.PlayableAsset
    {
        [SerializeField]
        private string _stringValue = null;
        [SerializeField]
        private ScriptableObjectArchitecture.StringGameEvent _gameEvent = null;

        public override UnityEngine.Playables.Playable CreatePlayable(UnityEngine.Playables.PlayableGraph graph, UnityEngine.GameObject owner)
        {
            UnityEngine.Playables.ScriptPlayable<TimelineStringGameEventBehavior> playable =
                 UnityEngine.Playables.ScriptPlayable<TimelineStringGameEventBehavior>.Create(graph);

            // A null _stringValue passes through unchanged.
            playable.GetBehaviour().StringValue = _stringValue;
            playable.GetBehaviour().Event = _gameEvent;
            return playable;
        }
    }
}
