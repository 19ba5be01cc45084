/*
 * A serializable pair of name and integer weight, editable in Unity inspectors.
 */
using System;
using UnityEngine;

namespace Framework.Spawn
{
    [Serializable]
    public struct Spawnable
    {
        public string Name;
        public int Weight;
    }
}
