/*
 * Heals the avatar's referenced hit points with a potion when canAttack allows, caps them at the
 * maximum, refreshes the HUD and hides the potion as used. Start publishes the heal amount into
 * actualHeal, multiplied by luxureValue under the luxure idol, and Healing applies the same
 * multiplier. With the upgraded idol active, a used potion may return at once.
 */
using UnityEngine;
using ScriptableObjectArchitecture;

public class Heal : MonoBehaviour
{

    public IntReference avatarCurrentHP;
    public IntReference avatarMaxHP;

    public IntReference potionHeal;

    public IntReference luxureValue;

    public IntReference actualHeal;

    public BoolReference canAttack;
    
    public BoolReference usablePotion;

    public BoolReference idoleLuxure;

    public BoolReference idoleLuxureSup;

    public GameEvent _updateATH;

    System.Random random;
    int reload;
    int actualheal;

    void Start()
    {
        if (idoleLuxure.Value == false)
        {
            actualheal = potionHeal.Value;
            actualHeal.Value = actualheal;
        }
        else if (idoleLuxure.Value == true)
        {
            actualheal = potionHeal.Value * luxureValue.Value;
            actualHeal.Value = actualheal;
        }
    }
    public void Healing()
    {
        if (idoleLuxure.Value == false) // si l'idole n'est pas actif
        {
            if (this.canAttack.Value == true)
            {
                avatarCurrentHP.Value += potionHeal.Value;
                // Cap example: 90 of 100 HP plus a 30 heal gives 120, which is clamped back to
                // 100.
                if (avatarCurrentHP.Value > avatarMaxHP.Value)
                {
                    avatarCurrentHP.Value = avatarMaxHP.Value;
                }
                _updateATH.Raise();
                // Hiding the object and clearing usablePotion together mark the potion as spent.
                gameObject.SetActive(false);
                usablePotion.Value = false;

            }
        }
        else // si l'idole est actif
        {
            if (this.canAttack.Value == true)
            {
                avatarCurrentHP.Value += potionHeal.Value * luxureValue.Value;
                if (avatarCurrentHP.Value > avatarMaxHP.Value)
                {
                    avatarCurrentHP.Value = avatarMaxHP.Value;
                }
                _updateATH.Raise();
                gameObject.SetActive(false);
                usablePotion.Value = false;
                if (idoleLuxureSup.Value == true)
                {
                    random = new System.Random(System.DateTime.Now.Millisecond);
                    // The roll is 1 to 9, so a 1 or 2 (a 2 in 9 chance) reactivates the potion and
                    // makes it usable again.
                    reload = random.Next(1, 10);
                    Debug.Log(reload);
                    if (reload == 1 || reload == 2)
                    {
                        gameObject.SetActive(true);
                        usablePotion.Value = true;
                    }
                }
            }
        }
        
    }
}
