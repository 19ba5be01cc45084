/*
 * Copies five shared integer values (sword, pistol, two cannon damages and heal) into matching TMP
 * text fields. It does this once in Start and again each time UpdateDamage is called, so a label
 * shows a changed value only after UpdateDamage runs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ScriptableObjectArchitecture;
using System.Diagnostics.CodeAnalysis;

public class UpdateDamageUI : MonoBehaviour
{
    public IntReference swordDamage;
    public IntReference pistolDamage;

    public IntReference actualDamage;
    public IntReference actualDamageBig;

    public IntReference actualHeal;
    public TMP_Text swordDamageText;
    public TMP_Text pistolDamageText;
    public TMP_Text petitCanonDamageText;
    public TMP_Text grosCanonText;
    public TMP_Text healPotionText;

    // Start is called before the first frame update
    void Start()
    {
        swordDamageText.text = swordDamage.Value.ToString();
        pistolDamageText.text = pistolDamage.Value.ToString();
        // The small-cannon label reads actualDamage, and the big-cannon label reads
        // actualDamageBig.
        petitCanonDamageText.text = actualDamage.Value.ToString();
        grosCanonText.text = actualDamageBig.Value.ToString();
        healPotionText.text = actualHeal.Value.ToString();

    }
    /// <summary>
    /// Repeats the copies made in Start. Start runs only once, so later changes to these references
    /// stay unseen until something calls this.
    /// </summary>
    public void UpdateDamage()
    {
        swordDamageText.text = swordDamage.Value.ToString();
        pistolDamageText.text = pistolDamage.Value.ToString();
        petitCanonDamageText.text = actualDamage.Value.ToString();
        grosCanonText.text = actualDamageBig.Value.ToString();
        healPotionText.text = actualHeal.Value.ToString();


    }
}
