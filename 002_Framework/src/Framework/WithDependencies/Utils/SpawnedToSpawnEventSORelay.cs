/*
 * Converts a spawned GameObject into SpawnData, holding its Poolable full name and current
 * position, and raises it on a game event. It returns without raising when the event is unassigned
 * or the object has no Poolable component.
 */
using Framework.Pool;
using UnityEngine;
using ScriptableObjectArchitecture;

namespace Framework.WithDependencies.Utils
{
    public class SpawnedToSpawnEventSORelay : MonoBehaviour
    {
        [SerializeField]
        private SpawnDataGameEvent _eventToCall = null;

        public void RelayEvent(GameObject spawnedObject)
        {
            if (null == _eventToCall)
            {
                return;
            }

            Poolable poolable = spawnedObject.GetComponent<Poolable>();
            if (null == poolable)
            {
                return;
            }

            SpawnData data = new SpawnData();
            data.FullName = poolable.GetFullname();
            data.Position = spawnedObject.transform.position;

            _eventToCall.Raise(data);
        }
    }
}
