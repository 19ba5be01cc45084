/*
 * Activates or deactivates its GameObject in Start based on a shared bool, and offers a method
 * that sets the bool to true.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

public class UsableCanonBall20 : MonoBehaviour
{
    public BoolReference usableCanonBall20;

    // Start is called before the first frame update
    void Start()
    {
        if (usableCanonBall20.Value == true)
        {
            this.gameObject.SetActive(true);
        }

        // The two checks cover both bool values, so exactly one SetActive call runs.
        if (usableCanonBall20.Value == false)
        {
            this.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Does not reactivate this object, because the flag is read only in Start.
    /// </summary>
    public void usableCanonBall20True()
    {
        usableCanonBall20.Value = true;
    }
}
