/*
 * Timeline track that builds its mixer and hands it a table of marker labels and start times,
 * filled while the track renames each clip after its action. Pause clips are shown as "||", marker
 * clips as a dot and their label, and jump clips as an arrow with their target marker or time.
 * Clips with any other action keep their name. The renaming and the table are redone each time the
 * mixer is created.
 */
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Framework.Timeline.TimeMachine
{
        [TrackColor(0.7366781f, 0.3261246f, 0.8529412f)]
        [TrackClipType(typeof(TimeMachineClip))]
        [DisplayName("Framework/TimeMachineTrack")]
        public class TimeMachineTrack : TrackAsset
        {
                public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
                {
                        ScriptPlayable<TimeMachineMixerBehaviour> scriptPlayable = ScriptPlayable<TimeMachineMixerBehaviour>.Create(graph, inputCount);
                        TimeMachineMixerBehaviour mixer = scriptPlayable.GetBehaviour();
                        // Maps each marker label to the start time, in seconds, of the first
                        // marker clip with that label in GetClips order; later clips with the same
                        // label are ignored.
                        mixer.MarkerClips = new Dictionary<string, double>();

                        var clips = GetClips();
                        foreach (TimelineClip clip in clips)
                        {
                                TimeMachineClip c = (TimeMachineClip)clip.asset;
                                string name = clip.displayName;

                                switch (c.Action)
                                {
                                        case TimeMachineBehaviour.TimeMachineAction.Pause:
                                                name = "||";
                                                break;

                                        case TimeMachineBehaviour.TimeMachineAction.Marker:
                                                name = "●" + " " + c.MarkerLabel;
                                                if (!mixer.MarkerClips.ContainsKey(c.MarkerLabel))
                                                {
                                                        mixer.MarkerClips.Add(c.MarkerLabel, clip.start);
                                                }
                                                break;

                                        case TimeMachineBehaviour.TimeMachineAction.JumpToMarker:
                                                name = "↩" + "\uFE0E  " + c.MarkerToJumpTo;
                                                break;

                                        case TimeMachineBehaviour.TimeMachineAction.JumpToTime:
                                                name = "↩" + " " + c.TimeToJumpTo;
                                                break;
                                }

                                // The new name is written back to the clip, replacing the name set
                                // in the editor.
                                clip.displayName = name;
                        }

                        return scriptPlayable;
                }
        }
}
