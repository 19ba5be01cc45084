/*
 * Timeline clip asset that holds a TextMeshProSwitcherBehaviour template edited in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Framework.Timeline.TextSwitcher
{
        [Serializable]
        public class TextMeshProSwitcherClip : PlayableAsset, ITimelineClipAsset
        {
                [SerializeField] private TextMeshProSwitcherBehaviour _template = new TextMeshProSwitcherBehaviour();

                /// <summary>
                /// Blending lets overlapping clips crossfade, which produces the input weights the
                /// mixer blends.
                /// </summary>
                public ClipCaps clipCaps => ClipCaps.Blending;

                public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
                {
                        // The playable is created from the template, so its behaviour carries the
                        // template's color, size and text.
                        return ScriptPlayable<TextMeshProSwitcherBehaviour>.Create(graph, _template);
                }
        }
}
