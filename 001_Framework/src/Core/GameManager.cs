/*
 * Raises inspector events for game start, pause, resume and leave, and tracks a paused flag. It
 * quits the application either at once or after a countdown advanced in Update. Pause and Resume
 * raise their events only on an actual change of state, and Leave raises its event before any wait
 * begins.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Framework.Core
{
    /// <summary>
    /// An component for global game handling
    /// </summary>
    /// <remarks>
    /// Handles events on game start and possibly on asked leave
    /// </remarks>
    [AddComponentMenu("Framework/Core/GameManager")]
    public class GameManager : MonoBehaviour
    {
        // MARK: Parameters

        private float _delayTimeToLeave = 0;
    	private bool _paused;

        [SerializeField]
        private UnityEvent _onGameStarting;

        [SerializeField]
        private UnityEvent _onGamePausing;
        
        [SerializeField]
        private UnityEvent _onGameResuming;

        [SerializeField]
        private UnityEvent _onGameLeaving;

        // MARK: Unity lifecycle

        private void Start()
        {
            _onGameStarting?.Invoke();
        }

        private void Update()
        {
            // The countdown uses scaled Time.deltaTime, so a time scale of 0 holds a pending quit.
            if(_delayTimeToLeave > 0)
            {
                _delayTimeToLeave -= Time.deltaTime;
                if(_delayTimeToLeave <= 0)
                {
                    InternalLeave();
                }
            }
        }

        public void Pause()
        {
            if (_paused){ return; }

            IsPaused = true;

            _onGamePausing?.Invoke();
        }

        public void Resume()
        {
            if(!_paused){ return; }
            
            IsPaused = false;

            _onGameResuming?.Invoke();
        }

        public bool IsPaused
        {
            get
            {
                return _paused;
            }
            private set
            {
                _paused = value;
            }
        }

        /// <summary>
        /// While a delayed leave is pending, further calls are ignored, so _onGameLeaving fires
        /// once per leave. A delay of 0 or less quits right after the event.
        /// </summary>
        public void Leave(float delay)
        {
            if(_delayTimeToLeave > 0)
            {
                return;
            }

            _onGameLeaving?.Invoke();

            if(delay > 0)
            {
                _delayTimeToLeave = delay;
                return;
            }
            
            InternalLeave();
        }

        private void InternalLeave()
        {
            Application.Quit();
        }

        
    }
}
