/*
 * Game event asset whose raise carries a SpawnData payload, creatable from the Game Events/Spawn
 * asset menu.
 */
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [CreateAssetMenu(
        fileName = "SpawnDataGameEvent.asset",
        menuName = "Game Events/Spawn",
        order = 120)]
    [System.Serializable]
    public sealed class SpawnDataGameEvent : GameEventBase<SpawnData>
    {
    }
}
