using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Framework.Area
{
    /// <summary>
    /// Keeps the serialized area list together with a name-keyed cache that is rebuilt on every add
    /// or remove.
    /// </summary>
    [AddComponentMenu("Framework/Area/AreaManager")]
    public class AreaManager : MonoBehaviour, IAreaManager
    {
        /// <summary>
        /// When positive, each area's seed is derived from this value plus the area's object name,
        /// giving repeatable per-area randomness.
        /// </summary>
        [SerializeField]
        private int _seed = -1;
        /// <summary>
        ///     The area list of the manager. Is updated every time an area is added or removed.
        /// </summary>
        [SerializeField] private List<Area> _areas = new List<Area>();
        
        private readonly Dictionary<string, Area> _cachedArea = new Dictionary<string, Area>();

        private void Start()
        {
            UpdateAreaCache();
        }

        private void UpdateAreaCache()
        {
            _cachedArea.Clear();
            
            // Destroyed or unset entries are dropped before the cache is rebuilt.
            _areas = _areas.Where(item => item != null).ToList();

            foreach (var item in _areas)
            {
                if(_seed > 0)
                    item.Seed = Mathf.Abs(_seed + item.name.GetHashCode());
                
                // When two areas share a name, the first in the list wins.
                _cachedArea.TryAdd(item.GetName(), item);
            }
        }

        /// <summary>
        ///     Returns an area by its name
        /// </summary>
        /// <param name="name">The name of the area.</param>
        public Area GetArea(string name)
        {
            // A count mismatch means the list was edited directly, for example in the inspector,
            // so the cache is rebuilt.
            if (_cachedArea.Count != _areas.Count)
                UpdateAreaCache();
            
            return _cachedArea.ContainsKey(name) ? _cachedArea[name] : default;
        }

        /// <summary>
        ///     Returns all areas
        /// </summary>
        /// <returns></returns>
        public List<Area> GetAll()
        {
            return _areas;
        }

        /// <summary>
        ///     Add a new Area to the Manager. Use this method instead of the usual List.Add to update the cache.
        /// </summary>
        /// <param name="area">The area to add.</param>
        public void AddArea(Area area)
        {
            if (null == area)
            {
                Debug.LogError($"[AreaManager] AddArea - can't add a null area.");
                return;
            }
            
            _areas.Add(area);
            UpdateAreaCache();
        }

        /// <summary>
        ///     Remove an Area from the Manager. Use thism ethod instead of the usual List.Remove to update the cache.
        /// </summary>
        /// <param name="name">The name of the area to remove.</param>
        public void RemoveArea(string name)
        {
            var area = GetArea(name);
            RemoveArea(area);
        }

        /// <summary>
        ///     Remove an Area from the Manager. Use thism ethod instead of the usual List.Remove to update the cache.
        /// </summary>
        /// <param name="area">The area to remove.</param>
        public void RemoveArea(Area area)
        {
            if (null == area)
            {
                Debug.LogError($"[AreaManager] RemoveArea - can't remove a null area.");
                return;
            }

            _areas.Remove(area);
            UpdateAreaCache();
        }
    }
}
