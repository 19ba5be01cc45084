/*
 * Timeline clip asset that builds an ObjectActivationBehavior playable and copies its two
 * serialized activation settings into it.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Framework.Timeline.Activation
{
        public class ObjectActivationClip : PlayableAsset, ITimelineClipAsset
        {
                [SerializeField] private bool _activationStatusToApply;
                [SerializeField] private bool _maintainActivationStatus;
                /// <summary>
                /// ClipCaps.None means the clip offers no blending, looping, speed or extrapolation
                /// options in the editor.
                /// </summary>
                public ClipCaps clipCaps => ClipCaps.None;

                public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
                {
                        ScriptPlayable<ObjectActivationBehavior> playable = ScriptPlayable<ObjectActivationBehavior>.Create(graph);
                        ObjectActivationBehavior behavior = playable.GetBehaviour();
                        // The settings are copied when the playable is created, so later edits to
                        // the clip reach the behaviour only when the graph builds the playable
                        // again.
                        behavior.ActivationStatusToApply = _activationStatusToApply;
                        behavior.MaintainActivationStatus = _maintainActivationStatus;

                        return playable;
                }
        }
}
