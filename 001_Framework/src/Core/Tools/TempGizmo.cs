/*
 * Destroys its own GameObject at once when play mode starts. In edit mode it destroys it once
 * DurationBeforeDestroying, counted down in Update, reaches zero; left at the default 0, that
 * happens on the first edit-mode update.
 */
using UnityEngine;

namespace Framework.Core.Tools
{
    [ExecuteAlways]
	public class TempGizmo : MonoBehaviour 
	{
		public float DurationBeforeDestroying {get; set;}

        private void Start()
        {
            if(Application.isPlaying)
            {
                DestroyImmediate(gameObject);
            }
        }

		private void Update () 
		{
			if(Application.isPlaying) { return; }
			
			DurationBeforeDestroying -= Time.deltaTime;

			if(DurationBeforeDestroying <= 0.0f) 
			{
				DestroyImmediate(gameObject);
			}
		}
	}
}
