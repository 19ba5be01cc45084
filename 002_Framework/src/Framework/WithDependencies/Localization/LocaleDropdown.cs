/*
 * Component that holds a serialized TextMeshPro dropdown and declares no methods.
 */
using TMPro;
using UnityEngine;

namespace Framework.WithDependencies.Localization
{
    public class LocaleDropdown : MonoBehaviour
    {
        [SerializeField]
        private TMP_Dropdown _dropdown;
    }
}
