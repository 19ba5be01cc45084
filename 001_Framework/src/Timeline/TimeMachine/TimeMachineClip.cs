/*
 * Timeline clip asset that holds an action, a condition, jump targets and an optional Checker, all
 * set in the inspector. CreatePlayable makes a playable from the shared template and copies every
 * setting onto its behaviour. It resolves the exposed Checker reference through the graph's
 * resolver, so a scene object can be bound to the clip.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Framework.Timeline.TimeMachine
{
    [Serializable]
    public class TimeMachineClip : PlayableAsset, ITimelineClipAsset
    {
        [SerializeField] private TimeMachineBehaviour.TimeMachineAction _action;
        [SerializeField] private TimeMachineBehaviour.TimeMachineCondition _condition;
        [SerializeField] private string _markerToJumpTo = "";
        [SerializeField] private string _markerLabel = "";
        [SerializeField] private float _timeToJumpTo = 0;
        
        [SerializeField] private ExposedReference<Checker> _checker;

        /// <summary>
        /// Passed to ScriptPlayable.Create as the template to clone from; the values are set on
        /// each created behaviour afterwards, not here.
        /// </summary>
        private readonly TimeMachineBehaviour _template = new TimeMachineBehaviour();
        public TimeMachineBehaviour.TimeMachineAction Action => _action;
        public string MarkerToJumpTo => _markerToJumpTo;
        public string MarkerLabel => _markerLabel;
        public float TimeToJumpTo => _timeToJumpTo;
        
        /// <summary>
        /// Declares no clip capabilities, so the clip offers no blending, looping or extrapolation
        /// options.
        /// </summary>
        public ClipCaps clipCaps => ClipCaps.None;
        
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<TimeMachineBehaviour>.Create(graph, _template);
            var behaviour = playable.GetBehaviour();
            // Resolves against the graph's resolver, so it gives null if nothing is bound for this
            // reference.
            behaviour.Checker = _checker.Resolve(graph.GetResolver());
            behaviour.MarkerToJumpTo = _markerToJumpTo;
            behaviour.Action = _action;
            behaviour.Condition = _condition;
            behaviour.MarkerLabel = _markerLabel;
            behaviour.TimeToJumpTo = _timeToJumpTo;
            return playable;
        }
    }
}
