/*
 * Writes Application.version once in Awake into the TMP_Text assigned in the inspector, using an
 * empty string if the version is null.
 */
using UnityEngine;

using TMPro;

namespace Framework.DebugUI
{
    public class VersionNumberTextDisplayer : MonoBehaviour
    {
        [SerializeField] private TMP_Text _text;
 
        private void Awake()
        {
            _text.text = Application.version ?? "";
        }
    }
}
