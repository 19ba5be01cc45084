/*
 * Timeline clip asset holding a Vector2 and a Vector2GameEvent. CreatePlayable creates a
 * TimelineVector2GameEventBehavior playable in the supplied graph, copying the vector into
 * Vector2Value and the event into Event.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    [System.Serializable]
    public class TimelineVector2GameEventClip : UnityEngine.Playables.PlayableAsset
    {
        /// <summary>
        /// Holds the Vector2 payload, which stays zero unless set in the inspector.
        /// </summary>
        [SerializeField]
        private Vector2 _vector3Value = Vector2.zero;
        [SerializeField]
        private ScriptableObjectArchitecture.Vector2GameEvent _gameEvent = null;

        public override UnityEngine.Playables.Playable CreatePlayable(UnityEngine.Playables.PlayableGraph graph, UnityEngine.GameObject owner)
        {
            UnityEngine.Playables.ScriptPlayable<TimelineVector2GameEventBehavior> playable =
             UnityEngine.Playables.ScriptPlayable<TimelineVector2GameEventBehavior>.Create(graph);

            playable.GetBehaviour().Vector2Value = _vector3Value;
            playable.GetBehaviour().Event = _gameEvent;
            return playable;
        }
    }
}
