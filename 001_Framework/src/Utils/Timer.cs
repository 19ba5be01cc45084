/*
 * Counts down from a set duration, firing a tick event whenever more than the tick span has passed
 * since the last tick and an end event at zero. Time comes from Update or FixedUpdate per the
 * flag, only while running. Each enable rewinds without starting; the play flags, StartTimer,
 * PauseTimer and StopTimer control running.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils
{
    public class Timer : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField] private float _totalTimerDuration = 5f;
        [SerializeField] private float _tickSpan = 1f;
        [SerializeField] private bool _playOnStart = false;
        [SerializeField] private bool _playOnEnable = false;
        [SerializeField] private bool _loop = false;

        [Header("Time")]
        [SerializeField] private bool _useFixedUpdate = false;

        public UnityEvent OnTick;
        public UnityEvent OnTimerEnd;

        private float _currentTime = -1;
        private float _lastTick = -1;
        private bool _isRunning = false;

        private void OnEnable()
        {
            _isRunning = false;
            _currentTime = _totalTimerDuration;
            _lastTick = _totalTimerDuration;

            if (_playOnEnable && _playOnStart)
            {
                Debug.LogWarning("[Timer] Both PlayOnEnable and PlayOnStart are set to true. This is undesired");
            }
            if (_playOnEnable)
            {
                _isRunning = true;
            }
        }

        private void Start()
        {
            if (_playOnStart)
            {
                _isRunning = true;
            }
        }

        private void Update()
        {
            if (_useFixedUpdate || !_isRunning) return;

            DecrementTimer(Time.deltaTime);
        }

        private void FixedUpdate()
        {
            if (!_useFixedUpdate || !_isRunning) return;

            DecrementTimer(Time.fixedDeltaTime);
        }

        private void DecrementTimer(float delta)
        {
            _currentTime -= delta;

            // Strictly greater: with span 1 and steps of 0.25 from 5, the gap is exactly 1 at 4.0,
            // so the tick fires at 3.75 and the next gap is measured from there.
            if (_lastTick - _currentTime > _tickSpan)
            {
                OnTick?.Invoke();
                _lastTick = _currentTime;
            }
            // End rewinds current and last tick to the full duration, so a looping timer restarts
            // and a stopped one can start again from the full time.
            if (_currentTime <= 0)
            {
                OnTimerEnd?.Invoke();
                _currentTime = _lastTick = _totalTimerDuration;

                if (!_loop)
                {
                    _isRunning = false;
                }
            }
        }

        public void StartTimer()
        {
            _isRunning = true;
        }

        public void StartTimer(float duration)
        {
            // Overwrites the configured duration too, so later rewinds on end, stop or enable use
            // the new value.
            _currentTime = _lastTick = _totalTimerDuration = duration;
            StartTimer();
        }

        public void PauseTimer()
        {
            _isRunning = false;
        }

        public void StopTimer()
        {
            _isRunning = false;
            _currentTime = _lastTick = _totalTimerDuration;
        }
    }
}
