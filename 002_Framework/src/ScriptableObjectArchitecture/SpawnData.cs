/*
 * Serializable value that pairs a name string with a position. It is the payload type for the
 * spawn event, variable, reference and collection types.
 */
using System;
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [Serializable]
    public struct SpawnData
    {
        public string FullName;
        public Vector3 Position;

        public SpawnData(string fullName, Vector3 position)
        {
            this.FullName = fullName;
            this.Position = position;
        }
    }
}
