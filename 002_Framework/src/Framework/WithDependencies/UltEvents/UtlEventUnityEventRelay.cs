/*
 * Declares a MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.WithDependencies.UltEvents
{
    public class UtlEventUnityEventRelay : MonoBehaviour
    {
    }
}
