/*
 * Replaces the material in one slot of a renderer, on its instance materials or its shared ones,
 * by reading the array, changing one entry and assigning it back.
 */
using UnityEngine;

namespace Framework.Utils
{
    public class SwapMaterialUtils : MonoBehaviour
    {
        [SerializeField] private int _materialId;
        [SerializeField] private Renderer _renderer;

        private void OnEnable()
        {
            //Auto assign pour changement a la volee.
            if (null == _renderer)
            {
                _renderer = GetComponent<Renderer>();
            }

            if (null == _renderer)
            {
                enabled = false;
            }
        }

        public void SetMaterial(Material newMat)
        {
            // Renderer material getters return array copies, so changing the element alone has no
            // effect until the array is reassigned.
            var materials = _renderer.materials;
            materials[_materialId] = newMat;
            _renderer.materials = materials;
        }

        public void SetSharedMaterial(Material newMat)
        {
            var materials = _renderer.sharedMaterials;
            materials[_materialId] = newMat;
            _renderer.sharedMaterials = materials;
        }
    }
}
