using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Tests.Timeline
{
    /// <summary>
    /// A timeline built in code, played by a director wired as a scene load would wire it.
    /// </summary>
    public abstract class TimelineTest : EngineTest
    {
        protected readonly TimelineAsset Timeline;

        protected TimelineTest()
        {
            Timeline = Asset<TimelineAsset>();
        }

        protected static T Clip<T>(TrackAsset track, double start, double duration, params (string field, object value)[] fields) where T : PlayableAsset
        {
            var clip = track.CreateClip<T>();
            clip.start = start;
            clip.duration = duration;
            foreach (var (field, value) in fields)
            {
                Set(clip.asset, field, value);
            }
            return (T)clip.asset;
        }

        /// <summary>
        /// The director plays on awake, once its bindings and references are set.
        /// </summary>
        protected PlayableDirector Director(Action<PlayableDirector> wire)
        {
            PlayableDirector director = null;
            Engine.Load(() =>
            {
                director = new GameObject("Director").AddComponent<PlayableDirector>();
                director.playableAsset = Timeline;
                wire(director);
            });
            return director;
        }
    }
}
