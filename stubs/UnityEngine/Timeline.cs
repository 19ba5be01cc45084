// Stand-in for UnityEngine.Timeline: timeline assets of tracks and clips that a PlayableDirector plays.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps
    {
        None = 0,
        Blending = 16
    }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public interface IPropertyCollector
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TrackBindingTypeAttribute : Attribute
    {
        public TrackBindingTypeAttribute(Type type)
        {
        }
    }

    public sealed class TimelineClip
    {
        public Object asset { get; set; }
        public string displayName { get; set; }
        public double start { get; set; }
        public double duration { get; set; } = 5;
        public double end => start + duration;

        /// <summary>
        /// Overlap with the previous and next clips of the track, over which the weight ramps.
        /// </summary>
        public double blendInDuration { get; internal set; }
        public double blendOutDuration { get; internal set; }

        internal float WeightAt(double time)
        {
            double weight = 1;
            if (blendInDuration > 0 && time < start + blendInDuration)
            {
                weight = (time - start) / blendInDuration;
            }
            else if (blendOutDuration > 0 && time > end - blendOutDuration)
            {
                weight = (end - time) / blendOutDuration;
            }
            return Mathf.Clamp01((float)weight);
        }
    }

    public abstract class TrackAsset : PlayableAsset
    {
        private readonly List<TimelineClip> _clips = new List<TimelineClip>();

        public override double duration => _clips.Count == 0 ? 0 : _clips.Max(c => c.end);

        public TimelineClip CreateClip<T>() where T : PlayableAsset
        {
            var clip = new TimelineClip { asset = CreateInstance<T>(), displayName = typeof(T).Name };
            clip.start = duration;
            _clips.Add(clip);
            return clip;
        }

        /// <summary>
        /// The clips in time order, with the blends that their overlaps make.
        /// </summary>
        public IEnumerable<TimelineClip> GetClips()
        {
            var clips = _clips.OrderBy(c => c.start).ToList();
            for (int i = 0; i < clips.Count; i++)
            {
                clips[i].blendInDuration = i > 0 ? Math.Max(0, clips[i - 1].end - clips[i].start) : 0;
                clips[i].blendOutDuration = i < clips.Count - 1 ? Math.Max(0, clips[i].end - clips[i + 1].start) : 0;
            }
            return clips;
        }

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            return Playable.Create(graph, inputCount);
        }

        protected virtual Playable CreatePlayable(PlayableGraph graph, GameObject gameObject, TimelineClip clip)
        {
            return ((PlayableAsset)clip.asset).CreatePlayable(graph, gameObject);
        }

        internal Playable CreateClipPlayable(PlayableGraph graph, GameObject gameObject, TimelineClip clip)
        {
            return CreatePlayable(graph, gameObject, clip);
        }

        public virtual void GatherProperties(PlayableDirector director, IPropertyCollector driver)
        {
        }
    }

    public sealed class TimelineAsset : PlayableAsset
    {
        private readonly List<TrackAsset> _tracks = new List<TrackAsset>();

        public override double duration => _tracks.Count == 0 ? 0 : _tracks.Max(t => t.duration);

        public T CreateTrack<T>(string name) where T : TrackAsset
        {
            var track = CreateInstance<T>();
            track.name = name;
            _tracks.Add(track);
            return track;
        }

        public IEnumerable<TrackAsset> GetOutputTracks()
        {
            return _tracks;
        }
    }
}
