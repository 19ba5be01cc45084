using System;
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.Timeline.TimeMachine
{
    /// <summary>
    /// One TimeMachine clip's settings, read by the mixer while the playhead is inside the clip.
    /// </summary>
    [Serializable]
    public class TimeMachineBehaviour : PlayableBehaviour
    {
        public TimeMachineAction Action;
        public TimeMachineCondition Condition;
        public string MarkerToJumpTo;
        public string MarkerLabel;
        public float TimeToJumpTo;
        public Checker Checker;

        /// <summary>
        /// Set by the mixer once a pause has run, so the clip does not pause again in the same pass.
        /// </summary>
        [HideInInspector]
        public bool ClipExecuted;

        public enum TimeMachineAction
        {
            Marker,
            JumpToMarker,
            JumpToTime,
            Pause
        }

        public enum TimeMachineCondition
        {
            Always,
            CheckerIsTrue
        }

        /// <summary>
        /// CheckerIsTrue holds only while a Checker is bound and its Check() returns true.
        /// </summary>
        public bool ConditionMet()
        {
            switch (Condition)
            {
                case TimeMachineCondition.Always:
                    return true;
                case TimeMachineCondition.CheckerIsTrue:
                    return Checker != null && Checker.Check();
            }
            return false;
        }
    }
}
