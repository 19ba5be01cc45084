/*
 * Fills one HUD panel, for either the avatar or the enemy, with level text and a health slider
 * taken from shared int references. SetPV then moves only the slider.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ScriptableObjectArchitecture;


public class BattleATH : MonoBehaviour
{
    public TMP_Text nameText;
    public TMP_Text levelText;
    public Slider Pvbarre;
    public IntReference avatarCurrentPV;
    public IntReference avatarMaxPV;
    public IntReference banditCurrentHP;
    public IntReference banditMaxHP;

    public void setATHAvatar(MoveAvatar avatar)
    {
        // The avatar call leaves nameText unchanged.
        levelText.text = "Lvl" + avatar.avatarlvl;
        Pvbarre.maxValue = avatarMaxPV.Value;
        Pvbarre.value = avatarCurrentPV.Value;
    }
    public void setATHEnnemi(Ennemi ennemi)
    {
        nameText.text = ennemi.enneminame;
        levelText.text = "Lvl" + ennemi.ennemilvl;
        Pvbarre.maxValue = banditMaxHP.Value;
        // The shared bandit HP is reset to its maximum here, so each enemy panel setup starts the
        // enemy at full health.
        banditCurrentHP.Value = banditMaxHP.Value;
        Pvbarre.value = banditCurrentHP.Value;
    }

    public void SetPV(int pv)
    {
        Pvbarre.value = pv;
    }
}
