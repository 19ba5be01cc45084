/*
 * Declares a red Timeline track, shown under the name Framework/Game Event Track. It accepts
 * exactly the clip types named in its TrackClipType attributes and adds no behaviour beyond
 * TrackAsset.
 */
using System.ComponentModel;
using UnityEngine.Timeline;

namespace Framework.VR.WithDependencies.SOArchitecture.Timeline
{
    [TrackColor(1.0f, 0.0f, 0.0f)]
    [TrackClipType(typeof(TimelineGameEventClip))]
    [TrackClipType(typeof(TimelineBoolGameEventClip))]
    [TrackClipType(typeof(TimelineFloatGameEventClip))]
    [TrackClipType(typeof(TimelineIntGameEventClip))]
    [TrackClipType(typeof(TimelineVector3GameEventClip))]
    [TrackClipType(typeof(TimelineVector2GameEventClip))]
    [TrackClipType(typeof(TimelineGameObjectGameEventClip))]
    [TrackClipType(typeof(TimelineStringGameEventClip))]
    [DisplayName("Framework/Game Event Track")]
    public class TimelineGameEventTrack : TrackAsset
    {
    }
}
