/*
 * Timeline clip asset whose per-name limits and reset flag are handed to a new
 * SpawnPopulationLimitBehaviour each time the graph builds the clip.
 */
using Framework.SerializableDic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Framework.Timeline.Spawn
{
        public class SpawnPopulationLimitClip : SpawnClipBase, ITimelineClipAsset
        {
                [SerializeField] private SerializableDic<string, int> _limits;
                [SerializeField] private bool _resetAtClipEnd;

                /// <summary>
                /// ClipCaps.None means the clip offers no blending, looping, speed or extrapolation
                /// options.
                /// </summary>
                public ClipCaps clipCaps => ClipCaps.None;

                public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
                {
                        ScriptPlayable<SpawnPopulationLimitBehaviour> playableLimit = ScriptPlayable<SpawnPopulationLimitBehaviour>.Create(graph);
                        SpawnPopulationLimitBehaviour spawnLimitControlBehaviour = playableLimit.GetBehaviour();
                        spawnLimitControlBehaviour.Limits = _limits;
                        // When this flag is false, the limits set by the behaviour stay overridden
                        // after the clip ends.
                        spawnLimitControlBehaviour.ResetAtClipEnd = _resetAtClipEnd;
                        
                        return playableLimit;
                }
        }
}
