/*
 * Exposes Unity's global cursor visibility and lock state through instance methods on a component,
 * each setting one static property.
 */
using UnityEngine;

public class Cursor : MonoBehaviour
{
    public void Visible(bool value)
    {
        // The full name is needed because this class's own name, Cursor, would otherwise hide
        // Unity's static cursor class.
        UnityEngine.Cursor.visible = value;
    }
    
    public void CursorLockModeNone()
    {
        UnityEngine.Cursor.lockState = CursorLockMode.None;
    }
    
    public void CursorLockModeLocked()
    {
        UnityEngine.Cursor.lockState = CursorLockMode.Locked;
    }

    public void CursorLockModeConfined()
    {
        UnityEngine.Cursor.lockState = CursorLockMode.Confined;
    }
}
