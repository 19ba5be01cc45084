/*
 * At startup, turns on each idol GameObject whose BoolReference flag is true, so the scene shows
 * which idols are set in shared ScriptableObject variables. Each flag drives the GameObject field
 * with the matching name. The check runs once, in Start, so a flag that changes later is not shown
 * until this component starts again.
 */
using UnityEngine;
using ScriptableObjectArchitecture;

public class Activated : MonoBehaviour
{
    /// <summary>
    /// Each of these flags is read only once, in Start, and maps to one GameObject below, for
    /// example idoleLuxure to IdoleDeLuxure.
    /// </summary>
    public BoolReference idoleDoree;
    public BoolReference idoleDoreeSup;
    public BoolReference idoleLuxure;
    public BoolReference idoleLuxureSup;
    public BoolReference idoleForce;
    public BoolReference idoleForceSup;
    public BoolReference idoleVie;
    public BoolReference idoleVieSup;
    public BoolReference idolebob;
    public BoolReference idolepoulpe;
    public BoolReference idolesquelette;
    public BoolReference idolebandit;

    public GameObject IdoleDoree;
    public GameObject IdoleDoreeSup;
    public GameObject IdoleDeLuxure;
    public GameObject IdoleDeLuxureSup;
    public GameObject IdoleDeVie;
    public GameObject IdoleDeVieSup;
    public GameObject IdoleDeForce;
    public GameObject IdoleDeForceSup;
    public GameObject Idolebob;
    public GameObject Idolepoulpe;
    public GameObject Idolesquelette;
    public GameObject Idolebandit;


    void Start()
    {
        // A false flag leaves its object in whatever active state it already has in the scene
        // rather than hiding it.
        if (idoleDoree.Value)
        {
            IdoleDoree.SetActive(true);
        }
        if (idoleLuxure.Value)
        {
            IdoleDeLuxure.SetActive(true);
        }
        if (idoleVie.Value)
        {
            IdoleDeVie.SetActive(true);
        }
        if (idoleForce.Value)
        {
            IdoleDeForce.SetActive(true);
        }
        if (idoleLuxureSup.Value)
        {
            IdoleDeLuxureSup.SetActive(true);
        }
        if (idoleDoreeSup.Value)
        {
            IdoleDoreeSup.SetActive(true);
        }
        // This is the only pair also switched off when its flag is false, so IdoleDeVieSup ends
        // Start active exactly when idoleVieSup is true.
        if (idoleVieSup.Value)
        {
            IdoleDeVieSup.SetActive(true);
        }
        else if(!idoleVieSup.Value)
        {
            IdoleDeVieSup.SetActive(false);
        }
        if (idoleForceSup.Value)
        {
            IdoleDeForceSup.SetActive(true);
        }
        if (idolebob.Value)
        {
            Idolebob.SetActive(true);
        }
        if (idolepoulpe.Value)
        {
            Idolepoulpe.SetActive(true);
        }
        if (idolesquelette.Value)
        {
            Idolesquelette.SetActive(true);
        }
        if (idolebandit.Value)
        {
            Idolebandit.SetActive(true);
        }
    }
}
