/*
 * Fires an event once an observer has faced a target within a cone for a set time, and another
 * once it turns far enough away after that. Degree thresholds become cosine limits on enable, and
 * each frame Update compares them with the dot product of the observer's forward and the
 * normalized direction to the target. The two thresholds form a hysteresis band: time builds up
 * only inside the trigger angle, and after the event fires only looking beyond the reset angle
 * rearms it, while any angle between them just zeroes the timer.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils
{
    public class DirectionTimer : MonoBehaviour
    {
        [SerializeField] private Transform _targetToLookTransform;
        [SerializeField] private Transform _observerTransform;

        [SerializeField]
        [Range(0, 180)]
        private float _minThresholdDegreeToTrigger = 30;

        [SerializeField]
        [Range(0, 180)]
        private float _maxThresholdDegreeToReset = 90;

        [SerializeField] private float _timeToLookAt = 2f;
        private float _minThresholdDotProductToTrigger = 0;
        private float _maxThresholdDotProductToReset = 0;

        [SerializeField] private UnityEvent _onTimerReached;
        [SerializeField] private UnityEvent _onTimerReset;

        private float _currentDotProduct = 0f;
        private float _timer = 0;
        private bool _done = false;

        /// <summary>
        /// Keeps the reset angle at or above the trigger angle, so the reset cosine never exceeds
        /// the trigger cosine and the band between the two stays non-negative.
        /// </summary>
        private void OnValidate()
        {
            if (_maxThresholdDegreeToReset < _minThresholdDegreeToTrigger)
            {
                _maxThresholdDegreeToReset = _minThresholdDegreeToTrigger;
            }
        }

        private void OnEnable()
        {
            _done = false;
            _timer = 0;
            UpdateDotProductValues();
        }

        /// <summary>
        /// Cosine falls as the angle grows, so each angle becomes a dot-product floor: the default
        /// 30° trigger gives about 0.866 and the 90° reset gives 0, so reset needs the target
        /// behind the observer's side plane. This runs only in OnEnable, so angle changes apply
        /// after the next enable.
        /// </summary>
        private void UpdateDotProductValues()
        {
            _minThresholdDotProductToTrigger = Mathf.Cos(Mathf.Deg2Rad * _minThresholdDegreeToTrigger);
            _maxThresholdDotProductToReset = Mathf.Cos(Mathf.Deg2Rad * _maxThresholdDegreeToReset);
        }

        public void AssignTarget(GameObject go)
        {
            _targetToLookTransform = go.transform;
        }

        public void AssignObserver(GameObject go)
        {
            _observerTransform = go.transform;
        }

        public void ClearObserver()
        {
            _observerTransform = null;
            _done = false;
        }

        private void Update()
        {
            if (null == _observerTransform) return;

            Vector3 directionToTarget = _targetToLookTransform.position - _observerTransform.transform.position;
            directionToTarget.Normalize();
            Vector3 observerForward = _observerTransform.forward;

            _currentDotProduct = Vector3.Dot(directionToTarget, observerForward);
            bool inValidAngle = _currentDotProduct >= _minThresholdDotProductToTrigger;
            bool inInvalidAngle = _currentDotProduct < _maxThresholdDotProductToReset;

            bool timerIsNotDone = !_done;
            if (timerIsNotDone && inValidAngle)
            {
                _timer += Time.deltaTime;
                if (_timer >= _timeToLookAt)
                {
                    _onTimerReached?.Invoke();
                    _timer = 0;
                    _done = true;
                }

                return;
            }

            bool timerIsDone = _done;
            if (timerIsDone && inInvalidAngle)
            {
                _done = false;
                _timer = 0;
                _onTimerReset?.Invoke();
                return;
            }

            //Ensure that it is reset when inside the two threshold
            _timer = 0;
        }
    }
}
