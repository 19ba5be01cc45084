/*
 * Shows or hides its GameObject once at Start according to a shared bool, which callers can set to
 * true.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

public class UsableCanonBall40 : MonoBehaviour
{
    public BoolReference usableCanonBall40;

    void Start()
    {
        if (usableCanonBall40.Value == true)
        {
            this.gameObject.SetActive(true);
        }

        if (usableCanonBall40.Value == false)
        {
            this.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Only changes the flag; an object already hidden by Start stays hidden.
    /// </summary>
    public void usableCanonBall40True()
    {
        usableCanonBall40.Value = true;
    }
}
