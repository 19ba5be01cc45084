/*
 * Applies the big cannonball's damage to the referenced bandit hit points when attacking is
 * allowed. It then raises either the death event or the HUD update and hides itself as used. Start
 * writes the expected damage into actualDamageBig, scaled by luxureValue under the luxure idol.
 * DamageEnemmy applies that same scaling at hit time, and under the upgraded idol it may restore
 * the shot.
 */
using UnityEngine;
using ScriptableObjectArchitecture;

public class Damage40 : MonoBehaviour
{
    public IntReference damage;

    public IntReference banditCurrentHP;

    public IntReference luxureValue;

    public IntReference actualDamageBig;

    public BoolReference usableCanonBall40;

    public BoolReference canAttack;

    public BoolReference idoleLuxure;

    public BoolReference idoleLuxureSup;

    public GameEvent _deathEnemy;

    public GameEvent _updateATH;
    [SerializeField] private Animator damageObjectAnimation; // Ajouté pour référencer l'Animator
    [SerializeField] private string animationName; // Ajouté pour référencer le nom de l'animation

    System.Random random;
    int reload;
    int actualdamagebig;

    void Start()
    {
        if (idoleLuxure.Value == false)
        {
            actualdamagebig = damage.Value;
            actualDamageBig.Value = actualdamagebig;
        }
        else if (idoleLuxure.Value == true)
        {
            // Example: damage 40 with luxureValue 3 publishes 120 while the idol is active.
            actualdamagebig = damage.Value * luxureValue.Value;
            actualDamageBig.Value = actualdamagebig;
        }
    }

    public void DamageEnemmy()
    {
        if (idoleLuxure.Value == false) // si l'idole n'est pas active
        {
            // A false canAttack skips the whole shot, including its animation.
            if (this.canAttack.Value == true)
            {
                damageObjectAnimation.Play(animationName);
                banditCurrentHP.Value -= damage.Value;
                // Hit points of exactly zero also trigger the death event, and negative values are
                // left as they are.
                if (banditCurrentHP.Value <= 0)
                {
                    _deathEnemy.Raise();
                }
                else
                {
                    _updateATH.Raise();
                }
                // The object is hidden and usableCanonBall40 is cleared, so the shot can't be
                // fired twice.
                gameObject.SetActive(false);
                usableCanonBall40.Value = false;

            }
        }
        else // si l'idole est active
        {
            if (this.canAttack.Value == true)
            {
                damageObjectAnimation.Play(animationName);

                banditCurrentHP.Value -= damage.Value * luxureValue.Value;
                if (banditCurrentHP.Value <= 0)
                {
                    _deathEnemy.Raise();
                }
                else
                {
                    _updateATH.Raise();
                }
                gameObject.SetActive(false);
                usableCanonBall40.Value = false;
                if (idoleLuxureSup.Value == true)
                {
                    random = new System.Random(System.DateTime.Now.Millisecond);
                    // The roll is 1 to 9 inclusive, so values 1 and 2 give a 2 in 9 chance that
                    // the shot is reactivated and usable again.
                    reload = random.Next(1, 10);
                    // Writes each roll to the console.
                    Debug.Log(reload);
                    if(reload==1 || reload == 2)
                    {
                        gameObject.SetActive(true);
                        usableCanonBall40.Value = true;
                    }
                }
            }
            
        }
    }

}
