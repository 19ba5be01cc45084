/*
 * Timeline clip asset holding an int and an IntGameEvent; CreatePlayable makes a
 * TimelineIntGameEventBehavior playable in the given graph and copies both values into it.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    [System.Serializable]
    public class TimelineIntGameEventClip : UnityEngine.Playables.PlayableAsset
    {
        [SerializeField]
        private int _intValue = 0;
        [SerializeField]
        private ScriptableObjectArchitecture.IntGameEvent _gameEvent = null;

        public override UnityEngine.Playables.Playable CreatePlayable(UnityEngine.Playables.PlayableGraph graph, UnityEngine.GameObject owner)
        {
            UnityEngine.Playables.ScriptPlayable<TimelineIntGameEventBehavior> playable =
                 UnityEngine.Playables.ScriptPlayable<TimelineIntGameEventBehavior>.Create(graph);

            // The int is copied when the graph is built, so later edits reach the behaviour only
            // once the graph is rebuilt.
            playable.GetBehaviour().IntValue = _intValue;
            playable.GetBehaviour().Event = _gameEvent;
            return playable;
        }
    }
}
