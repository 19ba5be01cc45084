/*
 * Lets Unity serialize a Dictionary by copying its pairs into two parallel lists before saving and
 * rebuilding the dictionary from them after loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.SerializableDic
{
    [Serializable]
    public class SerializableDic<T, U> : Dictionary<T, U>, ISerializationCallbackReceiver
    {
        [HideInInspector]
        [SerializeField]
        private List<T> _keys = new List<T>();

        [HideInInspector]
        [SerializeField]
        private List<U> _values = new List<U>();

        public void OnBeforeSerialize()
        {
            _keys.Clear();
            _values.Clear();

            foreach (var item in this)
            {
                _keys.Add(item.Key);
                _values.Add(item.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            Clear();

            // Entries beyond the shorter list are dropped, and a repeated key makes Add throw.
            for (int i = 0; i != Math.Min(_keys.Count, _values.Count); i++)
            {
                Add(_keys[i], _values[i]);
            }
        }
    }
}
