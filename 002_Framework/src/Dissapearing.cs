/*
 * Deactivates its own GameObject whenever DisappearOnRaise is called.
 */
using UnityEngine;

public class Dissapearing : MonoBehaviour
{
    public void DisappearOnRaise()
    {
        this.gameObject.SetActive(false);
    }
}
