using UnityEngine;
 
namespace Framework.Core
{
    /// <summary>
    /// A global console to log messages
    /// </summary>
    /// <remarks>
    /// Component to set in scenes to access Unity console
    /// </remarks>
    [AddComponentMenu("Framework/Core/Console")]
    public class Console : MonoBehaviour
    {
        /// <summary>
        /// Instance methods let UnityEvents in the inspector reach the static Debug log calls.
        /// </summary>
        public void Log(string msg)
        {
            Debug.Log(msg);
        }
        public void LogWarning(string msg)
        {
            Debug.LogWarning(msg);
        }
        public void LogError(string msg)
        {
            Debug.LogError(msg);
        }
    }
}
