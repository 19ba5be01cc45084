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
        /// Set by the mixer once a pause has run and never cleared, so the clip pauses only once for the
        /// life of the graph, also when a jump plays it again.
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
