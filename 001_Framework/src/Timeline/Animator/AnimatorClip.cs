/*
 * Timeline clip asset that stores one Animator parameter setting and copies it into a new
 * AnimatorBehaviour each time the graph creates the clip's playable.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Framework.Timeline.Animator
{
        [Serializable]
        public class AnimatorClip : PlayableAsset
        {
                [SerializeField] private string _parameterName = string.Empty;
                /// <summary>
                /// Defaults select the Bool type with value false and writing on every frame.
                /// </summary>
                [SerializeField] private AnimatorControllerParameterType _parameterType = AnimatorControllerParameterType.Bool;
                [SerializeField] private bool _applyOnlyOnce = false;
                [SerializeField] private float _floatParameterValue = 0;
                [SerializeField] private bool _boolParameterValue = false;
                [SerializeField] private int _intParameterValue = 0;

                public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
                {
                        ScriptPlayable<AnimatorBehaviour> playable = ScriptPlayable<AnimatorBehaviour>.Create(graph);
                        AnimatorBehaviour behaviour = playable.GetBehaviour();
                        // All three value fields are copied regardless of type, and the behaviour
                        // uses only the one that matches ParameterType.
                        behaviour.ParameterName = _parameterName;
                        behaviour.ParameterType = _parameterType;
                        behaviour.ApplyOnlyOnce = _applyOnlyOnce;
                        behaviour.FloatParameterValue = _floatParameterValue;
                        behaviour.BoolParameterValue = _boolParameterValue;
                        behaviour.IntParameterValue = _intParameterValue;

                        return playable;
                }
        }
}
