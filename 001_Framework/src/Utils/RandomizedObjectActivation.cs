/*
 * Shows one randomly picked object from a list, hiding only the object it showed last time; it can
 * pick again on each enable.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Framework.Utils
{
    public class RandomizedObjectActivation : MonoBehaviour
    {
        [SerializeField] private List<GameObject> _gameObjects;
        [SerializeField] private bool _applyOnEnable = false;

        private GameObject _currentlyActiveObject;

        private void OnEnable()
        {
            if (_applyOnEnable)
            {
                ActivateRandomly();
            }
        }

        public void ActivateRandomly()
        {
            if (0 == _gameObjects.Count) return;

            if (null != _currentlyActiveObject)
            {
                _currentlyActiveObject.SetActive(false);
            }

            // Integer Random.Range excludes the max, so each index 0..Count-1 can come up,
            // including the current one again.
            int randomIndex = Random.Range(0, _gameObjects.Count);
            _currentlyActiveObject = _gameObjects[randomIndex];
            _currentlyActiveObject.SetActive(true);
        }
    }
}
