/*
 * Timeline clip asset that, when its graph is built, creates a script playable and passes it a
 * scene GameObject and a GameObject game event picked in the inspector. The object is kept as an
 * exposed reference because an asset cannot store a scene object directly, so it is resolved
 * against each graph's resolver.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    [System.Serializable]
    public class TimelineGameObjectGameEventClip : PlayableAsset
    {
        [SerializeField]
        private ExposedReference<GameObject> _gameObjectValue = new ExposedReference<GameObject>();
        [SerializeField]
        private ScriptableObjectArchitecture.GameObjectGameEvent _gameEvent = null;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            ScriptPlayable<TimelineGameObjectGameEventBehavior> playable =
                ScriptPlayable<TimelineGameObjectGameEventBehavior>.Create(graph);
            playable.GetBehaviour().GameObjectValue = this._gameObjectValue.Resolve(graph.GetResolver());
            playable.GetBehaviour().Event = _gameEvent;
            return playable;
        }
    }
}
