/*
 * Mixes the time-machine clips of a track. Each frame it walks every input, and for a clip with
 * positive weight whose behaviour is not marked executed, it runs the clip's action when
 * ConditionMet returns true. Jump actions set the resolving PlayableDirector's time, either to a
 * fixed time or to the time stored for a marker label in MarkerClips, which must be filled before
 * playback. Pause uses the director cached in OnPlayableCreate and marks the clip executed, so
 * this mixer skips it on later frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

namespace Framework.Timeline.TimeMachine
{
    public class TimeMachineMixerBehaviour : PlayableBehaviour
    {
        /// <summary>
        /// Maps a marker label to a timeline time in seconds; a MarkerToJumpTo label missing from
        /// it makes the lookup throw KeyNotFoundException.
        /// </summary>
        [SerializeField] private Dictionary<string, double> _markerClips;
        
        public Dictionary<string, double> MarkerClips { get => _markerClips; set => _markerClips = value; }
        
        private PlayableDirector _director;

        override public void OnPlayableCreate(Playable playable)
        {
            // Null when the graph's resolver is not a PlayableDirector.
            _director = playable.GetGraph().GetResolver() as PlayableDirector;
        }
    
        override public void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            int inputCount = playable.GetInputCount();
    
            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                // The cast expects every input of this mixer to carry a TimeMachineBehaviour.
                var inputPlayable = (ScriptPlayable<TimeMachineBehaviour>)playable.GetInput(i);
                
                var inputBehaviour = inputPlayable.GetBehaviour();
    
                // A weight above zero means the playhead is inside that clip this frame.
                if (inputWeight > 0.0f && !inputBehaviour.ClipExecuted)
                {
                    switch (inputBehaviour.Action)
                    {
                        case TimeMachineBehaviour.TimeMachineAction.JumpToMarker:
                        case TimeMachineBehaviour.TimeMachineAction.JumpToTime:
                            if (inputBehaviour.ConditionMet())
                            {
                                if (inputBehaviour.Action == TimeMachineBehaviour.TimeMachineAction.JumpToTime) {
                                    float timeToJumpTo = inputBehaviour.TimeToJumpTo;
                                    var director = playable.GetGraph().GetResolver() as PlayableDirector;
                                    director.time = timeToJumpTo;
                                } else {
                                    string markerToJumpTo = inputBehaviour.MarkerToJumpTo;
                                    var director = playable.GetGraph().GetResolver() as PlayableDirector;
                                    // Example: MarkerToJumpTo "Loop" with MarkerClips["Loop"] =
                                    // 12.5 sets director.time to 12.5.
                                    double timeInMarker = _markerClips[markerToJumpTo];
                                    director.time = timeInMarker;
                                }
                                
                                inputBehaviour.ClipExecuted = false;
                            }
                            break;
    
                        case TimeMachineBehaviour.TimeMachineAction.Pause:
                            if (inputBehaviour.ConditionMet())
                            {
                                _director.Pause();
                                inputBehaviour.ClipExecuted = true;
                            }
                            break;
                    }
                }
            }
        }
    }
}
