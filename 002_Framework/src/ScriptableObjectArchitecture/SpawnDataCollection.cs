/*
 * Collection asset of SpawnData entries, creatable from the Collections/Spawn asset menu.
 */
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [CreateAssetMenu(
    fileName = "SpawnDataCollection.asset",
    menuName = "Collections/Spawn",
    order = 120)]
    public class SpawnDataCollection : Collection<SpawnData> {}
}
