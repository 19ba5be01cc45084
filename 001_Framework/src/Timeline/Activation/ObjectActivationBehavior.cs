/*
 * Per-clip Timeline behaviour that sets its bound GameObject active or inactive while the clip
 * plays. ObjectActivationClip creates it and fills in both settings.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.Timeline.Activation
{
        public class ObjectActivationBehavior : PlayableBehaviour
        {
                [SerializeField] private bool _activationStatusToApply;
                [SerializeField] private bool _maintainActivationStatus;

                /// <summary>
                /// Set once the status has been applied and never cleared in this class, so without
                /// MaintainActivationStatus the status is applied only on the first frame that has
                /// a bound object.
                /// </summary>
                private bool _hasBeenApplied;

                public bool ActivationStatusToApply
                {
                        get => _activationStatusToApply;
                        set => _activationStatusToApply = value;
                }

                public bool MaintainActivationStatus
                {
                        get => _maintainActivationStatus;
                        set => _maintainActivationStatus = value;
                }

                public override void ProcessFrame(Playable playable, FrameData info, object playerData)
                {
                        // The track binding arrives as playerData, and a missing or non-GameObject
                        // binding yields null, so that frame is skipped.
                        GameObject activationControlObject = playerData as GameObject;

                        if (activationControlObject != null)
                        {
                                if (!_hasBeenApplied || _maintainActivationStatus)
                                {
                                        // SetActive is not called when the object is already in
                                        // the wanted state, but the applied flag below is still
                                        // set.
                                        if (activationControlObject.activeSelf != _activationStatusToApply)
                                        {
                                                activationControlObject.SetActive(_activationStatusToApply);
                                        }

                                        _hasBeenApplied = true;
                                }
                        }
                }
        }
}
