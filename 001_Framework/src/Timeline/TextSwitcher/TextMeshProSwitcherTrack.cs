/*
 * Timeline track bound to a TextMeshProUGUI that holds TextMeshProSwitcherClip clips and mixes
 * them through TextMeshProSwitcherMixerBehaviour.
 */
using System.ComponentModel;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Framework.Timeline.TextSwitcher
{
        [TrackColor(0.1394896f, 0.4411765f, 0.3413077f)]
        [TrackClipType(typeof(TextMeshProSwitcherClip))]
        [TrackBindingType(typeof(TextMeshProUGUI))]
        [DisplayName("Framework/TextMeshProSwitcherTrack")]
        public class TextMeshProSwitcherTrack : TrackAsset
        {
                public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
                {
                        // The mixer is created with inputCount inputs, and it reads each input's
                        // weight on every frame.
                        return ScriptPlayable<TextMeshProSwitcherMixerBehaviour>.Create(graph, inputCount);
                }

                public override void GatherProperties(PlayableDirector director, IPropertyCollector driver)
                {
                        // Only the base track's properties are gathered.
                        base.GatherProperties(director, driver);
                }
        }
}
