/*
 * Measures the distance between two transforms and reports it through a float event, at a moment
 * picked by the calculation mode. Start and OnEnable modes report once without any threshold; the
 * three frame-loop modes add time to one shared counter and, every _minTimeBetweenCheck seconds,
 * report only when the distance has moved more than _threshold from the last reported value.
 * Manual mode leaves every report to calls of CalculateDistance.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils
{
    public class DistanceBetweenTransform : MonoBehaviour
    {
        public enum CalculationMode
        {
            Start,
            OnEnable,
            Update,
            FixedUpdate,
            LateUpdate,
            Manual,
        }

        [SerializeField] private CalculationMode _calculationMode = CalculationMode.Update;

        [SerializeField] private float _threshold = 0.1f;
        [SerializeField] private float _minTimeBetweenCheck = 0.5f;

        [SerializeField] private Transform _transformA;
        [SerializeField] private Transform _transformB;

        [SerializeField] private UnityEvent<float> _onDistanceChanged;

        private float _lastDistance;
        private float _elapsedTime;

        public void SetGameObjectA(GameObject _a)
        {
            SetTransformA(_a.transform);
        }

        public void SetTransformA(Transform _a)
        {
            _transformA = _a;
        }

        public void SetGameObjectB(GameObject _b)
        {
            SetTransformB(_b.transform);
        }

        public void SetTransformB(Transform _b)
        {
            _transformB = _b;
        }

        private void Start()
        {
            if (CalculationMode.Start == _calculationMode)
            {
                CalculateDistance();
            }
        }

        private void OnEnable()
        {
            if (CalculationMode.OnEnable == _calculationMode)
            {
                CalculateDistance();
            }
        }

        private void Update()
        {
            if (CalculationMode.Update == _calculationMode)
            {
                // Throttled check: with the default 0.5 s interval at 60 fps roughly every 30th
                // frame measures, and the counter restarts at zero instead of carrying the
                // overshoot.
                _elapsedTime += Time.deltaTime;
                if (_elapsedTime >= _minTimeBetweenCheck)
                {
                    CalculateDistanceWithThreshold();
                    _elapsedTime = 0;
                }
            }
        }

        private void FixedUpdate()
        {
            if (CalculationMode.FixedUpdate == _calculationMode)
            {
                _elapsedTime += Time.fixedDeltaTime;
                if (_elapsedTime >= _minTimeBetweenCheck)
                {
                    CalculateDistanceWithThreshold();
                    _elapsedTime = 0;
                }
            }
        }

        private void LateUpdate()
        {
            if (CalculationMode.LateUpdate == _calculationMode)
            {
                _elapsedTime += Time.deltaTime;
                if (_elapsedTime >= _minTimeBetweenCheck)
                {
                    CalculateDistanceWithThreshold();
                    _elapsedTime = 0;
                }
            }
        }

        public void CalculateDistance()
        {
            // Returns silently while either transform is missing; otherwise it always records and
            // reports, so it also resets the baseline the periodic checks compare against.
            if (null == _transformA || null == _transformB) return;

            float distance = Vector3.Distance(_transformA.position, _transformB.position);
            _lastDistance = distance;
            _onDistanceChanged?.Invoke(distance);
        }

        private void CalculateDistanceWithThreshold()
        {
            if (null == _transformA || null == _transformB) return;
            float distance = Vector3.Distance(_transformA.position, _transformB.position);
            // Compared with the last reported distance, not the last measured one: with threshold
            // 0.1, moving from 2.0 to 2.05 and then 2.12 reports only at 2.12. The baseline starts
            // at 0, so the first check reports any distance above the threshold.
            if (Mathf.Abs(distance - _lastDistance) > _threshold)
            {
                _lastDistance = distance;
                _onDistanceChanged?.Invoke(distance);
            }
        }
    }
}
