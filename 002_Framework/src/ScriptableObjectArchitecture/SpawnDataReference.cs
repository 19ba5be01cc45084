/*
 * Binds the generic reference base to SpawnData and SpawnDataVariable. Both constructors forward
 * to the base, one with an initial value.
 */
using System;

namespace ScriptableObjectArchitecture
{
    [Serializable]
    public sealed class SpawnDataReference : BaseReference<SpawnData, SpawnDataVariable>
    {
        public SpawnDataReference() : base() { }
        public SpawnDataReference(SpawnData value) : base(value) { }
    }
}
