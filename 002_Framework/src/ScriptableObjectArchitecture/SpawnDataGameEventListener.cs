/*
 * Binds the generic base listener to SpawnData. It pairs SpawnDataGameEvent with
 * SpawnDataUnityEvent, the serializable UnityEvent type declared here for that payload.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace ScriptableObjectArchitecture
{
    [AddComponentMenu("SO Architecture/Event Listeners/" + nameof(SpawnData))]
    public sealed class SpawnDataGameEventListener : BaseGameEventListener<SpawnData,
        SpawnDataGameEvent, SpawnDataUnityEvent> {}
    
    [Serializable]
    public sealed class SpawnDataUnityEvent : UnityEvent<SpawnData> {}
}
