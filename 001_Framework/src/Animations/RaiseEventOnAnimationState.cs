/*
 * Turns Animator callbacks into UnityEvents. Placed on a state or sub-state machine in an Animator
 * Controller, each override invokes its matching event, so listeners wired in the inspector react
 * when that state or state machine is entered or left. The null-conditional call skips any event
 * left unassigned.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Animations
{
    public class RaiseEventOnAnimationState : StateMachineBehaviour
    {
        public UnityEvent StateEnter;
        public UnityEvent StateExited;
        public UnityEvent StateMachineEnter;
        public UnityEvent StateMachineExited;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            StateEnter?.Invoke();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            StateExited?.Invoke();
        }

        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash,
            UnityEngine.Animations.AnimatorControllerPlayable controller)
        {
            StateMachineEnter?.Invoke();
        }

        public override void OnStateMachineExit(Animator animator, int stateMachinePathHash,
            UnityEngine.Animations.AnimatorControllerPlayable controller)
        {
            StateMachineExited?.Invoke();
        }
    }
}
