// Stand-in for UnityEngine.Playables: playable graphs of script behaviours, exposed references, and the
// PlayableDirector that plays a timeline asset frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Timeline;

namespace UnityEngine
{
    public struct PropertyName
    {
        private readonly string _name;

        public PropertyName(string name)
        {
            _name = name;
        }

        public static implicit operator PropertyName(string name)
        {
            return new PropertyName(name);
        }

        public override string ToString()
        {
            return _name;
        }
    }

    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(PropertyName id, out bool idValid);
    }

    [Serializable]
    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null && exposedName.ToString() != null)
            {
                var value = resolver.GetReferenceValue(exposedName, out bool valid);
                if (valid)
                {
                    return value as T;
                }
            }
            return defaultValue as T;
        }
    }
}

namespace UnityEngine.Playables
{
    public interface IPlayableBehaviour
    {
    }

    public struct FrameData
    {
        public float deltaTime { get; internal set; }
    }

    public abstract class PlayableBehaviour : IPlayableBehaviour
    {
        public virtual void OnPlayableCreate(Playable playable)
        {
        }

        public virtual void OnPlayableDestroy(Playable playable)
        {
        }

        public virtual void OnBehaviourPlay(Playable playable, FrameData info)
        {
        }

        public virtual void OnBehaviourPause(Playable playable, FrameData info)
        {
        }

        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
        }
    }

    internal sealed class PlayableNode
    {
        public PlayableGraph Graph;
        public PlayableBehaviour Behaviour;
        public readonly List<PlayableNode> Inputs = new List<PlayableNode>();
        public readonly List<float> Weights = new List<float>();
        public double Duration;
    }

    public struct Playable
    {
        internal readonly PlayableNode Node;

        internal Playable(PlayableNode node)
        {
            Node = node;
        }

        public static Playable Create(PlayableGraph graph, int inputCount = 0)
        {
            return new Playable(graph.AddNode(null, inputCount));
        }

        public PlayableGraph GetGraph()
        {
            return Node.Graph;
        }

        public int GetInputCount()
        {
            return Node.Inputs.Count;
        }

        public Playable GetInput(int inputPort)
        {
            return new Playable(Node.Inputs[inputPort]);
        }

        public float GetInputWeight(int inputIndex)
        {
            return Node.Weights[inputIndex];
        }

        public double GetDuration()
        {
            return Node.Duration;
        }
    }

    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        private readonly PlayableNode _node;

        private ScriptPlayable(PlayableNode node)
        {
            _node = node;
        }

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
        {
            return Create(graph, new T(), inputCount);
        }

        /// <summary>
        /// The behaviour is a copy of the template, as Unity's serializer makes one.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            var behaviour = template == null ? new T()
                : (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(template, null);
            var node = graph.AddNode(behaviour as PlayableBehaviour, inputCount);
            (behaviour as PlayableBehaviour)?.OnPlayableCreate(new Playable(node));
            return new ScriptPlayable<T>(node);
        }

        public T GetBehaviour()
        {
            return _node.Behaviour as T;
        }

        public static implicit operator Playable(ScriptPlayable<T> playable)
        {
            return new Playable(playable._node);
        }

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (!(playable.Node.Behaviour is T))
            {
                throw new InvalidCastException("Can't cast a playable of " + playable.Node.Behaviour?.GetType().Name + " to ScriptPlayable<" + typeof(T).Name + ">");
            }
            return new ScriptPlayable<T>(playable.Node);
        }
    }

    public sealed class PlayableGraph
    {
        private readonly IExposedPropertyTable _resolver;
        internal readonly List<PlayableNode> Nodes = new List<PlayableNode>();

        internal PlayableGraph(IExposedPropertyTable resolver)
        {
            _resolver = resolver;
        }

        public IExposedPropertyTable GetResolver()
        {
            return _resolver;
        }

        internal PlayableNode AddNode(PlayableBehaviour behaviour, int inputCount)
        {
            var node = new PlayableNode { Graph = this, Behaviour = behaviour };
            Nodes.Add(node);
            return node;
        }
    }

    public enum PlayState
    {
        Paused,
        Playing
    }

    public enum DirectorWrapMode
    {
        Hold,
        Loop,
        None
    }

    public class PlayableAsset : ScriptableObject
    {
        public virtual double duration => 0;

        public virtual Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            return Playable.Create(graph);
        }
    }

    /// <summary>
    /// Plays a TimelineAsset: builds one mixer per track with one input per clip, then each frame sets the
    /// input weights, sends OnBehaviourPlay / OnBehaviourPause as the playhead enters and leaves clips, and
    /// ProcessFrame to the active clips and the mixers, with the track's binding as player data.
    /// </summary>
    public sealed class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        private sealed class TrackPlayback
        {
            public TrackAsset Track;
            public PlayableNode Mixer;
            public List<TimelineClip> Clips;
            public bool[] Active;
        }

        private readonly Dictionary<Object, Object> _bindings = new Dictionary<Object, Object>();
        private readonly Dictionary<string, Object> _references = new Dictionary<string, Object>();
        private List<TrackPlayback> _tracks;
        private PlayableGraph _graph;
        private double _time;
        private bool _timeSet;

        public PlayableAsset playableAsset { get; set; }

        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;

        public bool playOnAwake { get; set; } = true;

        public PlayState state { get; private set; } = PlayState.Paused;

        public double duration => playableAsset != null ? playableAsset.duration : 0;

        /// <summary>
        /// Setting the time moves the playhead: the next frame plays from there.
        /// </summary>
        public double time
        {
            get => _time;
            set
            {
                _time = value;
                _timeSet = true;
            }
        }

        public void SetGenericBinding(Object key, Object value)
        {
            _bindings[key] = value;
        }

        public Object GetGenericBinding(Object key)
        {
            return key != null && _bindings.TryGetValue(key, out var value) ? value : null;
        }

        public void SetReferenceValue(PropertyName id, Object value)
        {
            _references[id.ToString()] = value;
        }

        public Object GetReferenceValue(PropertyName id, out bool idValid)
        {
            idValid = id.ToString() != null && _references.ContainsKey(id.ToString());
            return idValid ? _references[id.ToString()] : null;
        }

        public void Play()
        {
            if (_graph == null)
            {
                BuildGraph();
                _time = 0;
                _timeSet = true;
            }
            state = PlayState.Playing;
        }

        public void Pause()
        {
            if (state != PlayState.Playing)
            {
                return;
            }
            state = PlayState.Paused;
            ForEachActive((node, clip) => node.Behaviour?.OnBehaviourPause(new Playable(node), Frame(0f)));
        }

        public void Resume()
        {
            if (_graph == null || state == PlayState.Playing)
            {
                return;
            }
            state = PlayState.Playing;
            ForEachActive((node, clip) => node.Behaviour?.OnBehaviourPlay(new Playable(node), Frame(0f)));
        }

        public void Stop()
        {
            if (_graph == null)
            {
                return;
            }
            ForEachActive((node, clip) => node.Behaviour?.OnBehaviourPause(new Playable(node), Frame(0f)));
            foreach (var node in _graph.Nodes)
            {
                node.Behaviour?.OnPlayableDestroy(new Playable(node));
            }
            _graph = null;
            _tracks = null;
            _time = 0;
            state = PlayState.Paused;
        }

        private void Start()
        {
            if (playOnAwake && playableAsset != null)
            {
                Play();
            }
        }

        private void OnDestroy()
        {
            Stop();
        }

        private static FrameData Frame(float deltaTime)
        {
            return new FrameData { deltaTime = deltaTime };
        }

        private void ForEachActive(Action<PlayableNode, TimelineClip> action)
        {
            if (_tracks == null)
            {
                return;
            }
            foreach (var track in _tracks)
            {
                for (int i = 0; i < track.Clips.Count; i++)
                {
                    if (track.Active[i])
                    {
                        action(track.Mixer.Inputs[i], track.Clips[i]);
                    }
                }
            }
        }

        private void BuildGraph()
        {
            _graph = new PlayableGraph(this);
            _tracks = new List<TrackPlayback>();
            var timeline = playableAsset as TimelineAsset;
            if (timeline == null)
            {
                return;
            }
            foreach (var track in timeline.GetOutputTracks())
            {
                var clips = track.GetClips().ToList();
                var inputs = clips.Select(clip =>
                {
                    var playable = track.CreateClipPlayable(_graph, gameObject, clip);
                    playable.Node.Duration = clip.duration;
                    return playable.Node;
                }).ToList();
                var mixer = track.CreateTrackMixer(_graph, gameObject, clips.Count).Node;
                mixer.Inputs.Clear();
                mixer.Weights.Clear();
                mixer.Inputs.AddRange(inputs);
                mixer.Weights.AddRange(inputs.Select(_ => 0f));
                _tracks.Add(new TrackPlayback { Track = track, Mixer = mixer, Clips = clips, Active = new bool[clips.Count] });
            }
        }

        internal static void UpdateDirectors()
        {
            foreach (var director in Engine.Components.OfType<PlayableDirector>().ToList())
            {
                if (director.IsAlive && director.state == PlayState.Playing && director.isActiveAndEnabled)
                {
                    director.Evaluate(Time.deltaTime);
                }
            }
        }

        private void Evaluate(float deltaTime)
        {
            if (!_timeSet)
            {
                _time += deltaTime;
            }
            _timeSet = false;
            if (duration > 0 && _time >= duration)
            {
                if (extrapolationMode == DirectorWrapMode.Loop)
                {
                    _time %= duration;
                }
                else if (extrapolationMode == DirectorWrapMode.None)
                {
                    Stop();
                    return;
                }
                else
                {
                    _time = duration;
                }
            }
            var frame = Frame(deltaTime);
            foreach (var track in _tracks.ToList())
            {
                if (_tracks == null)
                {
                    return;
                }
                var binding = GetGenericBinding(track.Track);
                for (int i = 0; i < track.Clips.Count; i++)
                {
                    var clip = track.Clips[i];
                    var node = track.Mixer.Inputs[i];
                    float weight = clip.WeightAt(_time);
                    bool active = _time >= clip.start && _time < clip.end;
                    track.Mixer.Weights[i] = active ? weight : 0f;
                    if (active && !track.Active[i])
                    {
                        track.Active[i] = true;
                        node.Behaviour?.OnBehaviourPlay(new Playable(node), frame);
                    }
                    else if (!active && track.Active[i])
                    {
                        track.Active[i] = false;
                        node.Behaviour?.OnBehaviourPause(new Playable(node), frame);
                    }
                    if (active && state == PlayState.Playing)
                    {
                        node.Behaviour?.ProcessFrame(new Playable(node), frame, binding);
                    }
                }
                if (state == PlayState.Playing)
                {
                    track.Mixer.Behaviour?.ProcessFrame(new Playable(track.Mixer), frame, binding);
                }
            }
        }
    }
}
