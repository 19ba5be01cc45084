// Stand-in for UnityEngine.Animator and its state machine behaviours: parameters and the state last played are kept,
// and playing a state calls the behaviours of the states and sub-state machines it leaves and enters.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public struct AnimatorStateInfo
    {
    }

    public class RuntimeAnimatorController : Object
    {
        private readonly Dictionary<string, List<StateMachineBehaviour>> _behaviours = new Dictionary<string, List<StateMachineBehaviour>>();

        /// <summary>
        /// Attaches a behaviour to a state ("Attack.Slash") or to a sub-state machine ("Attack"), as the
        /// controller is set up in the editor.
        /// </summary>
        public void AddBehaviour(string path, StateMachineBehaviour behaviour)
        {
            if (!_behaviours.TryGetValue(path, out var list))
            {
                list = new List<StateMachineBehaviour>();
                _behaviours[path] = list;
            }
            list.Add(behaviour);
        }

        internal List<StateMachineBehaviour> GetBehaviours(string path)
        {
            return path != null && _behaviours.TryGetValue(path, out var list) ? list : new List<StateMachineBehaviour>();
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash, Animations.AnimatorControllerPlayable controller)
        {
        }

        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash, Animations.AnimatorControllerPlayable controller)
        {
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>
        /// The name of the state last played.
        /// </summary>
        public string currentState { get; private set; }

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return _parameters.TryGetValue(name, out var value) && value is bool b && b;
        }

        public void SetFloat(string name, float value)
        {
            _parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            return _parameters.TryGetValue(name, out var value) && value is float f ? f : 0f;
        }

        public void SetInteger(string name, int value)
        {
            _parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            return _parameters.TryGetValue(name, out var value) && value is int i ? i : 0;
        }

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
        }

        /// <summary>
        /// Switches to the state at once. The behaviours get OnStateExit for the state left, OnStateMachineExit
        /// for each sub-state machine left (innermost first), OnStateMachineEnter for each one entered
        /// (outermost first), then OnStateEnter for the new state. Nothing is called on an inactive animator.
        /// </summary>
        public void Play(string stateName)
        {
            string previous = currentState;
            if (previous == stateName)
            {
                return;
            }
            currentState = stateName;
            var controller = runtimeAnimatorController;
            if (controller == null || !isActiveAndEnabled)
            {
                return;
            }
            var left = Machines(previous);
            var entered = Machines(stateName);
            foreach (var behaviour in controller.GetBehaviours(previous))
            {
                behaviour.OnStateExit(this, new AnimatorStateInfo(), 0);
            }
            for (int i = left.Count - 1; i >= 0; i--)
            {
                if (!entered.Contains(left[i]))
                {
                    foreach (var behaviour in controller.GetBehaviours(left[i]))
                    {
                        behaviour.OnStateMachineExit(this, left[i].GetHashCode(), new Animations.AnimatorControllerPlayable());
                    }
                }
            }
            foreach (var machine in entered)
            {
                if (!left.Contains(machine))
                {
                    foreach (var behaviour in controller.GetBehaviours(machine))
                    {
                        behaviour.OnStateMachineEnter(this, machine.GetHashCode(), new Animations.AnimatorControllerPlayable());
                    }
                }
            }
            foreach (var behaviour in controller.GetBehaviours(stateName))
            {
                behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
        }

        /// <summary>
        /// The sub-state machines holding a state, outermost first: "A.B.State" gives "A", "A.B".
        /// </summary>
        private static List<string> Machines(string statePath)
        {
            var machines = new List<string>();
            for (int dot = statePath?.IndexOf('.') ?? -1; dot >= 0; dot = statePath.IndexOf('.', dot + 1))
            {
                machines.Add(statePath.Substring(0, dot));
            }
            return machines;
        }
    }
}

namespace UnityEngine.Animations
{
    public struct AnimatorControllerPlayable
    {
    }
}
