// Stand-in for UnityEngine.Gizmos: nothing is drawn; each line is recorded so it can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Gizmos
    {
        /// <summary>
        /// The lines drawn since the last Reset, in drawing order.
        /// </summary>
        public static readonly List<(Vector3 from, Vector3 to)> Lines = new List<(Vector3, Vector3)>();

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Lines.Add((from, to));
        }

        internal static void Reset()
        {
            Lines.Clear();
        }
    }
}
