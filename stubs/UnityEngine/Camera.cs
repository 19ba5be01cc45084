// Stand-in for UnityEngine.Camera, Canvas, CanvasGroup and Cursor: they keep their settings; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera tagged "MainCamera".
        /// </summary>
        public static Camera main => Engine.Components.OfType<Camera>()
            .FirstOrDefault(c => c.IsAlive && c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"));
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
    }

    /// <summary>
    /// Only alpha and interactable are kept; Unity's blocksRaycasts and ignoreParentGroups are
    /// absent.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
