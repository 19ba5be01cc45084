/*
 * Timeline clip asset holding a Vector3 and a Vector3GameEvent. CreatePlayable builds a
 * TimelineVector3GameEventBehavior playable in the graph and copies both in, so the payload is
 * fixed for each graph build.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    [System.Serializable]
    public class TimelineVector3GameEventClip : UnityEngine.Playables.PlayableAsset
    {
        [SerializeField]
        private Vector3 _vector3Value = Vector3.zero;
        /// <summary>
        /// If left null, the behaviour raises nothing.
        /// </summary>
        [SerializeField]
        private ScriptableObjectArchitecture.Vector3GameEvent _gameEvent = null;

        public override UnityEngine.Playables.Playable CreatePlayable(UnityEngine.Playables.PlayableGraph graph, UnityEngine.GameObject owner)
        {
            UnityEngine.Playables.ScriptPlayable<TimelineVector3GameEventBehavior> playable =
             UnityEngine.Playables.ScriptPlayable<TimelineVector3GameEventBehavior>.Create(graph);

            playable.GetBehaviour().Vector3Value = _vector3Value;
            playable.GetBehaviour().Event = _gameEvent;
            return playable;
        }
    }
}
