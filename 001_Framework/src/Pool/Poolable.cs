/*
 * Marks an object as owned by a pool and keeps its pool identity in its name, as "type#id", from
 * which the type and id are read back. By default, disabling the object sends it back through its
 * PoolManager. The manager clears that reference while it is itself disabled and restores it on
 * enable, when a return postponed in the meantime is completed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Framework.Pool
{
    [AddComponentMenu("Framework/Pool/Poolable")]
    public class Poolable : MonoBehaviour
    {
        /// <summary>
        /// The type ends at the first occurrence of this separator, so a type name must not contain
        /// it.
        /// </summary>
        private const string SEPARATOR_NAME_TYPE_ID = "#";

        [Header("Options")]
        [SerializeField]
        private bool _autoSendBackToPoolOnDisable = true;

        /// <summary>
        /// When set, only deactivating this object itself returns it to the pool; a parent being
        /// deactivated does not.
        /// </summary>
        [SerializeField]
        private bool _onlyConsiderSelfDeactivation = false;

        [Header("Events")]
        [FormerlySerializedAs("OnGettingFromPool")]
        [SerializeField]
        private UnityEvent _onGettingFromPool;
        public UnityEvent OnGettingFromPool => _onGettingFromPool;
        [FormerlySerializedAs("OnSendingBackToPool")]
        [SerializeField]
        private UnityEvent _onSendingBackToPool;
        public UnityEvent OnSendingBackToPool => _onSendingBackToPool;
        [SerializeField]
        private UnityEvent _onSetUp;
        public UnityEvent OnSetUp => _onSetUp;
        
        /// <summary>
        /// Set when a return came while the manager was disabled, and cleared once OnPoolEnable
        /// performs it.
        /// </summary>
        private bool _shouldSendBackToPool = false;

        public bool AutoSendBackToPoolOnDisable { get => _autoSendBackToPoolOnDisable; private set => _autoSendBackToPoolOnDisable = value; }

        public IPoolManager PoolManager { get; set; }

        private void OnDisable()
        {
            // Send back to pool when disable if needed
            if (AutoSendBackToPoolOnDisable)
            {
                // This passes when self-only is off, or when it is on and this object's own active
                // flag is false.
                if (
                    (_onlyConsiderSelfDeactivation && !gameObject.activeSelf) ||
                    !_onlyConsiderSelfDeactivation
                )
                {
                    SendBackToPool();
                }
            }
        }

        // internal methods

        public void SetFullname(string instanceType, int instanceId, IPoolManager poolManager)
        {
            PoolManager = poolManager;

            // For example, "Enemy" and 3 give "Enemy#3".
            name = instanceType + SEPARATOR_NAME_TYPE_ID + instanceId;
        }

        public string GetFullname()
        {
            return name;
        }

        public string GetInstanceType()
        {
            // A name with no separator, as a freshly instantiated clone has, is the type as it
            // stands.
            if (!name.Contains(SEPARATOR_NAME_TYPE_ID))
            {
                return name;
            }
            else
            {
                return name.Substring(0, name.IndexOf(SEPARATOR_NAME_TYPE_ID));
            }
        }

        public int GetInstanceId()
        {
            int instanceId;

            string fullname = name;
            // With no separator IndexOf is -1, so the whole name is parsed and a non-numeric name
            // gives -1; "Enemy#3" gives 3.
            var indexOfSeparator = name.IndexOf(SEPARATOR_NAME_TYPE_ID);
            string numberPart = fullname.Substring(indexOfSeparator + 1, fullname.Length - indexOfSeparator - 1);

            if (int.TryParse(numberPart, out instanceId))
            {
                return instanceId;
            }
            else
            {
                return -1;
            }
        }

        public void SendBackToPool()
        {
            // Does nothing while no manager is set, such as while the pool is disabled or while
            // the manager is itself deactivating this object.
            if (PoolManager != null)
            {
                PoolManager.SendBack(this);
            }
        }

        public void OnPoolDisable(IPoolManager poolManager, bool currentInsideThePool)
        {
            // Clearing the manager makes OnDisable and SendBackToPool inert while the pool is off.
            PoolManager = null;
        }

        /// <summary>
        /// Restores the manager and completes any send-back that was postponed while the pool was
        /// disabled, also that of an object outside the pool deactivated meanwhile.
        /// </summary>
        public void OnPoolEnable(IPoolManager poolManager, bool currentInsideThePool)
        {
            PoolManager = poolManager;
            // Outside the pool, "deactivated" means the object's own flag when self-only is set,
            // and its state in the hierarchy otherwise.
            if (_shouldSendBackToPool || (!currentInsideThePool && AutoSendBackToPoolOnDisable &&
                    !(_onlyConsiderSelfDeactivation ? gameObject.activeSelf : gameObject.activeInHierarchy)))
            {
                _shouldSendBackToPool = false;
                SendBackToPool();
            }
        }

        /// <summary>
        /// SpawnManager raises this after it has parented and placed the object.
        /// </summary>
        public void RaiseOnSetUp()
        {
            OnSetUp?.Invoke();
        }

        public void MarkToSendBackToPoolLater()
        {
            _shouldSendBackToPool = true;
        }
    }
}
