// Stand-in for UnityEngine.Playables: playable graphs of script behaviours, exposed references, and the
// PlayableDirector that plays a timeline asset frame by frame.
using System;
using System.Collections.Generic;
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

    /// <summary>
    /// A reference to a scene object kept by name in the asset; the director playing it holds the object.
    /// </summary>
    [Serializable]
    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null)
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

    /// <summary>
    /// Unity's PlayableBehaviour also has OnGraphStart, OnGraphStop and PrepareFrame; this stub has
    /// none of them, so the director here calls only create, destroy, play, pause and ProcessFrame.
    /// </summary>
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
        public PlayableNode[] Inputs;
        public float[] Weights;
        public double Duration;

        /// <summary>
        /// Calls the behaviour, if there is one; an exception is logged and the graph goes on, as in Unity's player.
        /// </summary>
        public void Send(Action<PlayableBehaviour, Playable> call)
        {
            try
            {
                if (Behaviour != null)
                {
                    call(Behaviour, new Playable(this));
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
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
            return Node.Inputs.Length;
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
        private static readonly MethodInfo _clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private readonly PlayableNode _node;

        private ScriptPlayable(PlayableNode node)
        {
            _node = node;
        }

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
        {
            return Create(graph, null, inputCount);
        }

        /// <summary>
        /// The behaviour is a copy of the template, as Unity's serializer makes one; OnPlayableCreate follows.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            // MemberwiseClone makes a shallow copy, so a list or other reference-type field of the
            // copy still points at the template's object; Unity's serialized copy gives serialized
            // fields their own copies.
            var behaviour = template == null ? new T() : (T)_clone.Invoke(template, null);
            var node = graph.AddNode(behaviour as PlayableBehaviour, inputCount);
            node.Send((b, p) => b.OnPlayableCreate(p));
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
            if (!(playable.Node?.Behaviour is T))
            {
                throw new InvalidCastException("Can't cast this playable to ScriptPlayable<" + typeof(T).Name + ">");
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
            var node = new PlayableNode
            {
                Graph = this,
                Behaviour = behaviour,
                Inputs = new PlayableNode[inputCount],
                Weights = new float[inputCount]
            };
            Nodes.Add(node);
            return node;
        }
    }

    public enum PlayState
    {
        Paused,
        Playing
    }

    public class PlayableAsset : ScriptableObject
    {
        public virtual double duration => 0;

        /// <summary>
        /// Unity declares CreatePlayable abstract; here a subclass that doesn't override it gets an
        /// empty playable with no inputs.
        /// </summary>
        public virtual Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            return Playable.Create(graph);
        }
    }

    /// <summary>
    /// Plays a TimelineAsset. Play builds one mixer per track (CreateTrackMixer) with one input per clip
    /// (the track's CreatePlayable). Each frame the playhead moves on by the frame's delta time, or stays
    /// where `time` was set; the input weights follow the clips (ramping where clips overlap), clips get
    /// OnBehaviourPlay / OnBehaviourPause as the playhead enters and leaves them, then ProcessFrame goes to
    /// the playing clips and to the mixer, with the track's binding as player data. At the end of the
    /// timeline the director stops, which destroys the graph.
    /// </summary>
    public sealed class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        private sealed class TrackPlayback
        {
            public TrackAsset Track;
            public PlayableNode Mixer;
            public TimelineClip[] Clips;
            public bool[] Playing;
        }

        private readonly Dictionary<Object, Object> _bindings = new Dictionary<Object, Object>();
        private readonly Dictionary<string, Object> _references = new Dictionary<string, Object>();
        private readonly List<TrackPlayback> _tracks = new List<TrackPlayback>();
        private PlayableGraph _graph;
        private double _time;
        private bool _timeSet;

        public PlayableAsset playableAsset { get; set; }

        public bool playOnAwake { get; set; } = true;

        public PlayState state { get; private set; } = PlayState.Paused;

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

        public void SetReferenceValue(PropertyName id, Object value)
        {
            _references[id.ToString()] = value;
        }

        public Object GetReferenceValue(PropertyName id, out bool idValid)
        {
            Object value = null;
            idValid = id.ToString() != null && _references.TryGetValue(id.ToString(), out value);
            return value;
        }

        /// <summary>
        /// Builds the graph and plays from the current time, or resumes a paused director.
        /// </summary>
        public void Play()
        {
            if (_graph == null)
            {
                BuildGraph();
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
            PauseClips();
        }

        /// <summary>
        /// The clips under the playhead get OnBehaviourPlay again on the next frame.
        /// </summary>
        public void Resume()
        {
            if (_graph != null)
            {
                state = PlayState.Playing;
            }
        }

        /// <summary>
        /// Pauses the playing clips, destroys the graph (OnPlayableDestroy) and puts the playhead back to 0.
        /// </summary>
        public void Stop()
        {
            if (_graph == null)
            {
                return;
            }
            state = PlayState.Paused;
            PauseClips();
            var nodes = _graph.Nodes;
            _graph = null;
            _tracks.Clear();
            _time = 0;
            _timeSet = false;
            foreach (var node in nodes)
            {
                node.Send((b, p) => b.OnPlayableDestroy(p));
            }
        }

        private void Awake()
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

        private void PauseClips()
        {
            var frame = new FrameData { deltaTime = Time.deltaTime };
            foreach (var track in _tracks)
            {
                for (int i = 0; i < track.Clips.Length; i++)
                {
                    if (track.Playing[i])
                    {
                        track.Playing[i] = false;
                        var node = track.Mixer.Inputs[i];
                        node.Send((b, p) => b.OnBehaviourPause(p, frame));
                    }
                }
            }
        }

        private void BuildGraph()
        {
            _graph = new PlayableGraph(this);
            // Unity builds the graph by calling the asset's CreatePlayable; here an asset that is
            // not a TimelineAsset is never asked and leaves an empty graph, with no tracks to
            // evaluate.
            if (!(playableAsset is TimelineAsset timeline))
            {
                return;
            }
            foreach (var track in timeline.GetOutputTracks())
            {
                var clips = new List<TimelineClip>(track.GetClips()).ToArray();
                var mixer = track.CreateTrackMixer(_graph, gameObject, clips.Length).Node;
                for (int i = 0; i < clips.Length; i++)
                {
                    var input = track.CreateClipPlayable(_graph, gameObject, clips[i]).Node;
                    input.Duration = clips[i].duration;
                    mixer.Inputs[i] = input;
                }
                _tracks.Add(new TrackPlayback { Track = track, Mixer = mixer, Clips = clips, Playing = new bool[clips.Length] });
            }
        }

        internal static void UpdateDirectors()
        {
            foreach (var component in Engine.Components.ToArray())
            {
                if (component is PlayableDirector director && director.IsAlive && director.state == PlayState.Playing
                    && director.isActiveAndEnabled)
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
            // The director always stops at the end of the asset, like Unity's None wrap mode;
            // Unity's Hold and Loop modes are not modelled here, and because Stop puts the
            // playhead back to 0, a later Play starts from the beginning.
            if (_time >= playableAsset.duration)
            {
                Stop();
                return;
            }
            var graph = _graph;
            double now = _time;
            var frame = new FrameData { deltaTime = deltaTime };
            foreach (var track in _tracks.ToArray())
            {
                _bindings.TryGetValue(track.Track, out var binding);
                var clips = track.Clips;
                var inputs = track.Mixer.Inputs;
                var playing = new bool[clips.Length];
                for (int i = 0; i < clips.Length; i++)
                {
                    bool inClip = now >= clips[i].start && now < clips[i].end;
                    track.Mixer.Weights[i] = inClip ? clips[i].WeightAt(now) : 0f;
                    // A clip pausing the director stops the others from playing this frame.
                    playing[i] = inClip && state == PlayState.Playing;
                    if (track.Playing[i] && !playing[i])
                    {
                        track.Playing[i] = false;
                        inputs[i].Send((b, p) => b.OnBehaviourPause(p, frame));
                    }
                }
                for (int i = 0; i < clips.Length; i++)
                {
                    if (playing[i] && !track.Playing[i])
                    {
                        track.Playing[i] = true;
                        inputs[i].Send((b, p) => b.OnBehaviourPlay(p, frame));
                    }
                }
                for (int i = 0; i < clips.Length; i++)
                {
                    if (track.Playing[i])
                    {
                        inputs[i].Send((b, p) => b.ProcessFrame(p, frame, binding));
                    }
                }
                track.Mixer.Send((b, p) => b.ProcessFrame(p, frame, binding));
                if (_graph != graph)
                {
                    return;
                }
            }
        }
    }
}
