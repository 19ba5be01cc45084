using UnityEngine;

public class SetActiveOrNot : MonoBehaviour
{
    [SerializeField] private GameObject canva;
    public void SetActiveUI()
    {
        canva.SetActive(true);
    }

    /// <summary>
    /// Invoke calls by name, so renaming SetActiveUI silently breaks this delay.
    /// </summary>
    public void SetActiveUIDelayed()
    {
        Invoke("SetActiveUI", 1.0f); // Change the delay here (1.0f for 1 second)
    }
}
