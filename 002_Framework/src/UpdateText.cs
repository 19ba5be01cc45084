/*
 * Writes a shared string into the TMP_Text on the same GameObject each time UpdateTextUI is
 * called.
 */
using Framework;
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;

public class UpdateText : MonoBehaviour
{
    private TMP_Text piecesTextUpdated;
    public StringReference piecesText;

    public void UpdateTextUI()
    {
        // The component is looked up on every call.
        piecesTextUpdated = GetComponent<TMP_Text>();
        piecesTextUpdated.text = piecesText.Value;

    }
}
