/*
 * Holds a list of GameObjects that other code adds and removes, and looks them up by component
 * type or by exact name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Register
{
    [AddComponentMenu("Framework/Register/Register")]
    public class Register : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> _objects = new List<GameObject>();

        public void Add(GameObject obj)
        {
            // Duplicates are allowed, and Remove takes out only the first match.
            _objects.Add(obj);
        }

        public void Remove(GameObject obj)
        {
            _objects.Remove(obj);
        }

        public List<T> GetObjects<T>() where T : Component
        {
            var objs = new List<T>();

            foreach (var obj in _objects)
            {
                T t = obj.GetComponent<T>();
                if (null != t)
                {
                    objs.Add(t);
                }
            }

            return objs;
        }

        /// <summary>
        /// Compares full names, so a pooled object must be asked for as "type#id"; the first match
        /// wins, and null means none was found.
        /// </summary>
        public GameObject GetObject(string fullname)
        {
            foreach (var obj in _objects)
            {
                if (obj.name == fullname)
                {
                    return obj;
                }
            }

            return null;
        }
    }
}
