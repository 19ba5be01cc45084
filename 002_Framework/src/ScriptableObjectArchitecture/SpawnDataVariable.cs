/*
 * Variable asset holding a SpawnData value, creatable from the Variables/Spawn asset menu.
 * SpawnDataEvent is the serializable UnityEvent type it is parameterized with.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ScriptableObjectArchitecture
{
    [System.Serializable]
    public class SpawnDataEvent : UnityEvent<SpawnData> { }

    [CreateAssetMenu(
        fileName = "SpawnDataVariable.asset",
        menuName = "Variables/Spawn",
        order = 120)]    
    public class SpawnDataVariable : BaseVariable<SpawnData, SpawnDataEvent> {}
}
