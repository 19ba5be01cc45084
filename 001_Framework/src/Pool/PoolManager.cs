/*
 * Keeps reusable instances of registered prefabs, grouped by a type string read from each
 * Poolable's name, and hands them out and takes them back instead of creating and destroying
 * objects. Get pops an idle instance or instantiates the prefab, renames it with a per-type
 * increasing id, moves it to the outside list and activates it. SendBack usually defers the return
 * to the end of the frame; the object is then deactivated, parented under the manager and moved
 * back to the pooled list. Enabling or disabling the manager notifies every instance in both
 * lists. Their PoolManager reference is cleared while the manager is off, and it is restored,
 * along with any postponed return, when the manager comes back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Pool
{
    [AddComponentMenu("Framework/Pool/PoolManager")]
    public class PoolManager : MonoBehaviour, IPoolManager
    {
        [SerializeField]
        private List<Poolable> _prefabs = new List<Poolable>();

        /// <summary>
        /// This type-to-prefab lookup is rebuilt from _prefabs, and Get and GetPrefab read only it,
        /// so it stays empty until Start or an AddPrefab or RemovePrefab call.
        /// </summary>
        private readonly Dictionary<string, Poolable> _cachedPrefabs = new Dictionary<string, Poolable>();

        /// <summary>
        /// Get and SendBackToPoolNow move an object between this idle list and
        /// _outsideThePoolObjects, so that it sits in one of them.
        /// </summary>
        private readonly Dictionary<string, List<Poolable>> _pooledObjects = new Dictionary<string, List<Poolable>>();
        /// <summary>
        /// Holds the last id issued per type; ids only grow and are never reused, even for the same
        /// object.
        /// </summary>
        private readonly Dictionary<string, int> _maxInstanceId = new Dictionary<string, int>();

        /// <summary>
        /// Holds instances handed out and not yet returned; SpawnManager counts these against its
        /// limits.
        /// </summary>
        private readonly Dictionary<string, List<Poolable>> _outsideThePoolObjects = new Dictionary<string, List<Poolable>>();

        public delegate void OnButtonClick();

        public delegate void OnGettingFromPoolAction();
        public event OnGettingFromPoolAction OnGettingFromPool;
        public delegate void OnSendingBackToPoolAction();
        public event OnSendingBackToPoolAction OnSendingBackToPool;

        private void OnEnable()
        {
            // OutSide the pool
            foreach (var pair in _outsideThePoolObjects)
            {
                foreach (var poolableObject in pair.Value)
                {
                    // false tells the instance it is outside the pool, so it can return itself if
                    // it was deactivated while the manager was off.
                    poolableObject.OnPoolEnable(this, false);
                }
            }
            // Inside the pool
            foreach (var pair in _pooledObjects)
            {
                foreach (var poolableObject in pair.Value)
                {
                    poolableObject.OnPoolEnable(this, true);
                }
            }
        }

        private void Start()
        {
            UpdatePrefabsCache();
        }

        private void OnDisable()
        {
            // OutSide the pool
            foreach (var pair in _outsideThePoolObjects)
            {
                foreach (var poolableObject in pair.Value)
                {
                    poolableObject.OnPoolDisable(this, false);
                }
            }
            // Inside the pool
            foreach (var pair in _pooledObjects)
            {
                foreach (var poolableObject in pair.Value)
                {
                    poolableObject.OnPoolDisable(this, true);
                }
            }
        }

        private void UpdatePrefabsCache()
        {
            _cachedPrefabs.Clear();
            foreach (var prefab in _prefabs)
            {
                var instanceType = prefab.GetInstanceType();
                // When two prefabs share a type, the first one in _prefabs wins.
                if (!_cachedPrefabs.ContainsKey(instanceType))
                {
                    _cachedPrefabs.Add(prefab.GetInstanceType(), prefab);
                }
            }
        }

        /// <summary>
        /// For an unknown type, this logs an error and returns null.
        /// </summary>
        public Poolable GetPrefab(string instanceType)
        {
            if (_cachedPrefabs.ContainsKey(instanceType))
            {
                return _cachedPrefabs[instanceType];
            }
            else
            {
                Debug.LogError($"[PoolManager] GetPrefab - the Poolable {instanceType} doesn't exist.");
                return null;
            }
        }

        public void AddPrefab(Poolable prefab)
        {
            if (null == prefab)
            {
                Debug.LogError($"[PoolManager] AddPrefab - can't add a null Poolable.");
                return;
            }
            _prefabs.Add(prefab);
            UpdatePrefabsCache();
        }

        /// <summary>
        /// An unknown type logs twice: once in GetPrefab and once for the resulting null prefab.
        /// </summary>
        public void RemovePrefab(string instanceType)
        {
            Poolable prefab = GetPrefab(instanceType);
            RemovePrefab(prefab);
        }

        public void RemovePrefab(Poolable prefab)
        {
            if (null == prefab)
            {
                Debug.LogError($"[PoolManager] RemovePrefab - can't remove a null Poolable.");
                return;
            }
            _prefabs.Remove(prefab);
            UpdatePrefabsCache();
        }

        public Poolable Get(string instanceType)
        {
            // Get in list
            var pooledObjects = GetPooledObjectsByType(instanceType);
            Poolable poolableObject;
            if (pooledObjects.Count == 0)
            {
                // But if no Poolable left, create new one
                poolableObject = Instantiate(GetPrefab(instanceType));
                poolableObject.gameObject.name = instanceType;
            }
            else
            {
                // Idle instances are reused last-in, first-out.
                poolableObject = pooledObjects.Last();
                pooledObjects.Remove(poolableObject);
            }
            // Reset transform
            ResetTransform(poolableObject);
            // Update instance id
            UpdateInstanceId(poolableObject);
            // Add to no longer pooled list
            var outsideThePoolObjects = GetOutsideThePoolObjectsByType(instanceType);
            outsideThePoolObjects.Add(poolableObject);
            // Send event
            poolableObject.OnGettingFromPool?.Invoke();
            poolableObject.gameObject.SetActive(true);
            OnGettingFromPool?.Invoke();

            return poolableObject;
        }

        public void SendBack(Poolable poolable)
        {
            // While the manager is active, the return waits for the end of the frame; otherwise it
            // happens at once.
            if (isActiveAndEnabled && gameObject.activeInHierarchy)
            {
                StartCoroutine(SendBackAfterFrame(poolable));
            }
            else
            {
                SendBackToPoolNow(poolable);
            }
        }

        IEnumerator SendBackAfterFrame(Poolable poolable)
        {
            // Wait for the end of frame to avoid sendback to pool directly after having get it
            yield return new WaitForEndOfFrame();
            // If the pool was disabled meanwhile, send it back later
            if (poolable.PoolManager == null)
            {
                // OnPoolEnable completes this return when the manager is enabled again.
                poolable.MarkToSendBackToPoolLater();
                yield break;
            }
            SendBackToPoolNow(poolable);
        }

        private void SendBackToPoolNow(Poolable poolable)
        {
            // An object sent back twice, such as by SendBackToPool and a disable in one frame, is
            // pooled once.
            if (poolable != null && GetOutsideThePoolObjectsByType(poolable.GetInstanceType()).Contains(poolable))
            {
                var instanceType = poolable.GetInstanceType();

                var outsideThePoolObjects = GetOutsideThePoolObjectsByType(instanceType);
                // This also prunes entries whose objects were destroyed; i-- keeps the index on
                // the element that moved into the freed slot.
                for (int i = 0; i < outsideThePoolObjects.Count; i++)
                {
                    if (outsideThePoolObjects[i] == null)
                    {
                        outsideThePoolObjects.RemoveAt(i--);
                    }
                }

                // Deactivating calls Poolable.OnDisable, which would send the object back a second
                // time; the manager is unset meanwhile so that it does not.
                var poolManager = poolable.PoolManager;
                poolable.PoolManager = null;
                poolable.gameObject.SetActive(false);
                poolable.PoolManager = poolManager;
                // Restores the identity pose under the manager so the next Get starts clean.
                ResetTransform(poolable);
                GetOutsideThePoolObjectsByType(instanceType).Remove(poolable);
                GetPooledObjectsByType(instanceType).Add(poolable);

                poolable.OnSendingBackToPool?.Invoke();
                OnSendingBackToPool?.Invoke();
            }
        }

        /// <summary>
        /// The result includes every type ever queried, because GetPooledObjectsByType stores an
        /// empty list for an unknown type.
        /// </summary>
        public List<string> GetPooledObjectTypes()
        {
            return _pooledObjects.Keys.ToList();
        }

        // don't remove it from the pool
        public List<Poolable> GetPooledObjectsByType(string instanceType)
        {
            // Determine the array
            if (!_pooledObjects.ContainsKey(instanceType))
            {
                // The live list is returned, so a caller that changes it changes the pool; an
                // unknown type gets an empty list stored under it.
                _pooledObjects.Add(instanceType, new List<Poolable>());
            }

            return _pooledObjects[instanceType];
        }

        // don't remove it from the pool
        public List<Poolable> GetOutsideThePoolObjectsByType(string instanceType)
        {
            // Determine the array
            if (!_outsideThePoolObjects.ContainsKey(instanceType))
            {
                // As with the pooled lists, the live list is returned, and an unknown type gets an
                // empty list stored under it.
                _outsideThePoolObjects.Add(instanceType, new List<Poolable>());
            }

            return _outsideThePoolObjects[instanceType];
        }

        private void ResetTransform(Poolable poolable)
        {
            if (poolable != null)
            {
                poolable.transform.parent = gameObject.transform;
                poolable.transform.localPosition = Vector3.zero;
                poolable.transform.localRotation = Quaternion.identity;
                poolable.transform.localScale = Vector3.one;
            }
        }

        private void UpdateInstanceId(Poolable pooledObject)
        {
            string instanceType = pooledObject.GetInstanceType();

            // A type with no entry starts at 0, so its first instance gets id 1.
            int maxInstanceId = _maxInstanceId.ContainsKey(instanceType) ? _maxInstanceId[instanceType] : 0;
            maxInstanceId++;
            _maxInstanceId[instanceType] = maxInstanceId;

            pooledObject.SetFullname(instanceType, maxInstanceId, this);
        }
    }
}
