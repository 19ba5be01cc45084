/*
 * Spawns pooled objects at random locations inside named areas, subject to per-type instance
 * limits. A SpawnRequest names the area and the pool type. InternalSpawnAction checks that both
 * managers are present and refuses the spawn when the type already has as many instances out of
 * the pool as its limit. It then takes a location from the area, gets an object from the pool, and
 * parents, places and announces it. Limits come from a serialized table, and runtime overrides
 * take precedence over it.
 */
using Framework.Area;
using Framework.Pool;
using Framework.PropertyAttributes;
using Framework.SerializableDic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Spawn
{
    public struct SpawnRequest
    {
        public string AreaName;
        public string TypeName;
        /// <summary>
        /// This parent is optional; when it is null, the object is parented to the area.
        /// </summary>
        public Transform DefaultParent;

        public SpawnRequest(string areaName, string typeName, Transform parent = null)
        {
            AreaName = areaName;
            TypeName = typeName;
            DefaultParent = parent;
        }
    }

    [AddComponentMenu("Framework/Spawn/SpawnManager")]
    public class SpawnManager : MonoBehaviour
    {
        [Header("Managers")]
        [SerializeField, RequireInterface(typeof(IPoolManager))]
        private Object _poolManager;
        public IPoolManager PoolManager
        {
            get => _poolManager as IPoolManager;
            set
            {
                // Null is ignored, so this property cannot clear the reference, and a value that
                // is not a UnityEngine.Object makes the cast throw.
                if (value != null)
                {
                    _poolManager = (Object)value;
                }
            }
        }

        [SerializeField, RequireInterface(typeof(IAreaManager))]
        private Object _areaManager;
        public IAreaManager AreaManager
        {
            get => _areaManager as IAreaManager;
            set
            {
                if (value != null)
                {
                    _areaManager = (Object)value;
                }
            }
        }

        [Header("Limits")]
        [SerializeField]
        private SerializableDic<string, int> _limits = new SerializableDic<string, int>();
        /// <summary>
        /// These runtime overrides are checked before _limits and are not serialized.
        /// </summary>
        private readonly Dictionary<string, int> _overridedLimits = new Dictionary<string, int>();

        [Header("Events")]
        [SerializeField]
        private UnityEvent<GameObject> OnSpawned;

        [Header("Run in editor")]
        [SerializeField]
        private float _durationBeforeDestroyingGizmoVersion = 0.5f;

        [SerializeField]
        private Color _gizmosColor = Color.red;

        [SerializeField]
        private float _gizmosRadius = 0.5f;

        public GameObject Spawn(SpawnRequest request)
        {
            return InternalSpawnAction(request);
        }

        /// <summary>
        /// Runs the same checks and location pick as Spawn but takes no object from the pool, so it
        /// returns null.
        /// </summary>
        public GameObject SpawnTempGizmo(SpawnRequest request)
        {
            return InternalSpawnAction(request, true);
        }

        public void SetLimit(string type, int numberOfMaxIstances)
        {
            _limits[type] = numberOfMaxIstances;
        }

        public void OverrideLimit(string type, int value)
        {
            _overridedLimits[type] = value;
        }

        /// <summary>
        /// A negative result means no limit, and 0 blocks the type entirely.
        /// </summary>
        public int GetLimit(string type)
        {
            if (_overridedLimits.ContainsKey(type))
            {
                return _overridedLimits[type];
            }
            else if (_limits.ContainsKey(type))
            {
                return _limits[type];
            }
            else
            {
                return -1; // no limit
            }
        }

        /// <summary>
        /// Overrides stay in place, so an overridden type remains limited.
        /// </summary>
        public void ClearLimits()
        {
            _limits.Clear();
        }

        public void ClearOverridedLimits(List<string> types)
        {
            foreach (string type in types.Where(type => _overridedLimits.ContainsKey(type)))
            {
                _overridedLimits.Remove(type);
            }
        }

        public void ClearOverridedLimits()
        {
            _overridedLimits.Clear();
        }

        public List<string> GetTypeLimits()
        {
            return _limits.Keys.ToList();
        }
        
        private GameObject InternalSpawnAction(SpawnRequest request, bool gizmoVersion = false)
        {
            if (PoolManager == null)
            {
                Debug.LogError($"[SpawnManager] Spawn - PoolManager is null");
                return null;
            }
            if (AreaManager == null)
            {
                Debug.LogError($"[SpawnManager] Spawn - AreaManager is null");
                return null;
            }

            // Limit
            int limit = GetLimit(request.TypeName);
            // With a limit of 3 and 3 instances out, the request is refused with null; the count
            // covers every instance of the type still out of the pool.
            if (limit >= 0)
            {
                int nb = PoolManager.GetOutsideThePoolObjectsByType(request.TypeName).Count;
                if (nb >= limit)
                {
                    Debug.Log($"[SpawnManager] Spawn - Can't spawn, the max number of instances ({nb}/{limit}) was reached.");
                    return null;
                }
            }

            // Spawn location
            Area.Area area = AreaManager.GetArea(request.AreaName);
            if (null == area)
            {
                Debug.LogError($"[SpawnManager] Spawn - no Area of name<{request.AreaName}>");
                return null;
            }
            var location = area.GetRandomLocation();

            // GameObject
            GameObject go = null;
            Poolable poolable = null;
            if (!gizmoVersion)
            {
                // Get has already activated the object under the pool manager before it is
                // parented and placed below.
                poolable = PoolManager.Get(request.TypeName);
                if (null == poolable)
                {
                    Debug.LogError($"[SpawnManager] Spawn - no GameObject of type<{request.TypeName}>");
                    return null;
                }
                go = poolable.gameObject;
            }

            // Activate it
            if (null != go)
            {
                if (null != request.DefaultParent)
                {
                    // Changing the parent keeps the world pose, and SetPositionAndRotation then
                    // sets the world position and rotation.
                    go.transform.parent = request.DefaultParent;
                }
                else
                {
                    go.transform.parent = area.transform;
                }
                go.transform.SetPositionAndRotation(location.Position, location.Rotation);
                if (poolable != null)
                {
                    // SetUp listeners run after placement, and OnSpawned then receives the object.
                    poolable.RaiseOnSetUp();
                }
                OnSpawned?.Invoke(go);
            }

            return go;
        }
    }    
}
