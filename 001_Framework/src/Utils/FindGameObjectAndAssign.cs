/*
 * Looks up one GameObject by name or by tag and hands the result to listeners: the found event
 * gets the object, the other gets the searched string when nothing matched. Search runs on Start,
 * on OnEnable or both, per the two flags; with both set the first activation searches twice, since
 * OnEnable runs before Start.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils
{
    public class FindGameObjectAndAssign : MonoBehaviour
    {
        public enum SearchType
        {
            Name,
            Tag
        }

        [SerializeField] private bool _searchOnStart = true;
        [SerializeField] private bool _searchOnEnable = false;

        [SerializeField] private SearchType _searchBy;
        [SerializeField] private string _targetNameOrTag;

        [SerializeField] private UnityEvent<GameObject> _found;
        [SerializeField] private UnityEvent<string> _didntFind;

        private void Start()
        {
            if (_searchOnStart)
            {
                Search();
            }
        }

        private void OnEnable()
        {
            if (_searchOnEnable)
            {
                Search();
            }
        }

        public void Search()
        {
            GameObject targetGo = null;
            if (SearchType.Name == _searchBy)
            {
                targetGo = GameObject.Find(_targetNameOrTag);
            }
            else if (SearchType.Tag == _searchBy)
            {
                targetGo = GameObject.FindGameObjectWithTag(_targetNameOrTag);
            }

            if (null != targetGo)
            {
                _found?.Invoke(targetGo);
            }
            else
            {
                // Passes the query string so listeners can tell which lookup failed.
                _didntFind?.Invoke(_targetNameOrTag);
            }
        }
    }
}
