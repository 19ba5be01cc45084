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
                [SerializeField] private AnimatorControllerParameterType _parameterType = AnimatorControllerParameterType.Bool;
                [SerializeField] private bool _applyOnlyOnce = false;
                [SerializeField] private float _floatParameterValue = 0;
                [SerializeField] private bool _boolParameterValue = false;
                [SerializeField] private int _intParameterValue = 0;

                /// <summary>
                /// Copies the clip's settings into a fresh behaviour for each graph build.
                /// </summary>
                public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
                {
                        ScriptPlayable<AnimatorBehaviour> playablePause = ScriptPlayable<AnimatorBehaviour>.Create(graph);
                        AnimatorBehaviour pause = playablePause.GetBehaviour();
                        pause.ParameterName = _parameterName;
                        pause.ParameterType = _parameterType;
                        pause.ApplyOnlyOnce = _applyOnlyOnce;
                        pause.FloatParameterValue = _floatParameterValue;
                        pause.BoolParameterValue = _boolParameterValue;
                        pause.IntParameterValue = _intParameterValue;

                        return playablePause;
                }
        }
}
