// Stand-in for UnityEngine.AI: the walkable surface is the plane y = 0, in the built-in area Walkable (index 0).
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }

    public static class NavMesh
    {
        /// <summary>
        /// Finds the nearest point on the plane y = 0 within maxDistance, when the mask holds the Walkable area.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            float distance = Mathf.Abs(sourcePosition.y);
            bool found = (areaMask & 1) != 0 && distance <= maxDistance;
            hit = new NavMeshHit
            {
                position = found ? new Vector3(sourcePosition.x, 0f, sourcePosition.z) : Vector3.zero,
                distance = found ? distance : Mathf.Infinity,
                hit = found
            };
            return found;
        }
    }
}
