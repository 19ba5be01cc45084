/*
 * Shows or hides its GameObject once, in Start, according to a shared bool, and lets callers set
 * that bool to true.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

public class Usable : MonoBehaviour
{
    public BoolReference usablePotion;

    // Start is called before the first frame update
    void Start()
    {
        if (usablePotion.Value == true)
        {
            this.gameObject.SetActive(true);
        }

        if (usablePotion.Value == false)
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only sets the flag. The flag is read only in Start, so a hidden object is not shown again by
    /// this call.
    /// </summary>
    public void usablePotionTrue()
    {
        usablePotion.Value = true;
    }
}
