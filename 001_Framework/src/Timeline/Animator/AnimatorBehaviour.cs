/*
 * Timeline behaviour that writes one Animator parameter on the bound Animator while its clip
 * plays. AnimatorClip fills in the name, type, values and once-only flag when it builds the
 * playable. OnBehaviourPlay clears the applied flag, and ProcessFrame then writes the parameter on
 * every frame, or only on the first frame after each play when ApplyOnlyOnce is set.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.Timeline.Animator
{
        public class AnimatorBehaviour : PlayableBehaviour
        {
                /// <summary>
                /// Records that the parameter was written since the last OnBehaviourPlay, and it is
                /// only read when _applyOnlyOnce is true.
                /// </summary>
                private bool _applied;

                [SerializeField] private string _parameterName;
                [SerializeField] private AnimatorControllerParameterType _parameterType;
                [SerializeField] private bool _applyOnlyOnce;
                /// <summary>
                /// Only the value field that matches _parameterType is used, and a Trigger uses
                /// none of them.
                /// </summary>
                [SerializeField] private float _floatParameterValue;
                [SerializeField] private bool _boolParameterValue;
                [SerializeField] private int _intParameterValue;

                public string ParameterName
                {
                        get => _parameterName;
                        set => _parameterName = value;
                }

                public AnimatorControllerParameterType ParameterType
                {
                        get => _parameterType;
                        set => _parameterType = value;
                }

                public bool ApplyOnlyOnce
                {
                        get => _applyOnlyOnce;
                        set => _applyOnlyOnce = value;
                }

                public float FloatParameterValue
                {
                        get => _floatParameterValue;
                        set => _floatParameterValue = value;
                }

                public bool BoolParameterValue
                {
                        get => _boolParameterValue;
                        set => _boolParameterValue = value;
                }

                public int IntParameterValue
                {
                        get => _intParameterValue;
                        set => _intParameterValue = value;
                }

                public override void OnBehaviourPlay(Playable playable, FrameData info)
                {
                        // Resetting the flag here lets an apply-once clip write its parameter
                        // again each time playback enters or resumes the clip.
                        _applied = false;
                }

                public override void ProcessFrame(Playable playable, FrameData info, object playerData)
                {
                        if (_applyOnlyOnce && _applied)
                                return;

                        // The binding is cast directly to Animator, and a null binding passes the
                        // cast and is skipped below.
                        UnityEngine.Animator animatorParameterControlObject = (UnityEngine.Animator) playerData;

                        if (animatorParameterControlObject != null)
                        {
                                ApplyParameter(animatorParameterControlObject);
                        }
                }

                private void ApplyParameter(UnityEngine.Animator animator)
                {
                        // The switch reads the property, which returns the same field as
                        // _parameterType. Without ApplyOnlyOnce, a Trigger is set again on every
                        // processed frame.
                        switch (ParameterType)
                        {
                                case AnimatorControllerParameterType.Bool:
                                        animator.SetBool(_parameterName, _boolParameterValue);
                                        break;

                                case AnimatorControllerParameterType.Int:
                                        animator.SetInteger(_parameterName, _intParameterValue);
                                        break;

                                case AnimatorControllerParameterType.Trigger:
                                        animator.SetTrigger(_parameterName);
                                        break;

                                case AnimatorControllerParameterType.Float:
                                        animator.SetFloat(_parameterName, _floatParameterValue);
                                        break;
                        }

                        // Set after every write, whatever the parameter type.
                        _applied = true;
                }
        }
}
