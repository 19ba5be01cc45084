using System.Collections.Generic;
using UnityEngine;

namespace Framework.Pool
{
    /// <summary>
    ///     Interface for managers that hand out and take back pooled objects by their type
    /// </summary>
    public interface IPoolManager
    {
        /// <summary>
        /// Looks up pooled objects by a type string that is shared between Get and the prefab
        /// registry.
        /// </summary>
        Poolable Get(string instanceType);
        Poolable GetPrefab(string instanceType);

        void AddPrefab(Poolable prefab);
        void RemovePrefab(string instanceType);
        void RemovePrefab(Poolable prefab);

        /// <summary>
        /// Returns an object that was handed out by Get.
        /// </summary>
        void SendBack(Poolable poolable);

        List<Poolable> GetOutsideThePoolObjectsByType(string instanceType);
        List<Poolable> GetPooledObjectsByType(string instanceType);
        
        List<string> GetPooledObjectTypes();
    }
}
