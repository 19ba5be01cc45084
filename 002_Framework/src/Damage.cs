/*
 * Applies a cannonball shot to the referenced bandit hit points, then raises the death event or
 * the HUD refresh event and hides the shot object as spent. Start publishes the damage a shot will
 * deal into actualDamage, multiplied by luxureValue when the luxure idol is active, and
 * DamageEnemmy applies the same multiplier on each shot. When the upgraded idol is also active, a
 * spent shot can come straight back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ScriptableObjectArchitecture;

public class Damage : MonoBehaviour
{
    public IntReference damage;

    public IntReference banditCurrentHP;

    public IntReference luxureValue;

    public IntReference actualDamage;

    public BoolReference usableCanonBall20;

    public BoolReference canAttack;

    public BoolReference idoleLuxure;

    public BoolReference idoleLuxureSup;

    public GameEvent _deathEnemy;

    public GameEvent _updateATH;

    [SerializeField] private Animator damageObjectAnimation; // Ajouté pour référencer l'Animator
    [SerializeField] private string animationName; // Ajouté pour référencer le nom de l'animation

    System.Random random;
    int reload;
    int actualdamage;

    void Start()
    {
        if (idoleLuxure.Value == false)
        {
            actualdamage = damage.Value;
            actualDamage.Value = actualdamage;
        }
        else if (idoleLuxure.Value == true)
        {
            // Example: damage 20 and luxureValue 2 publish 40 with the idol active, and 20 without
            // it.
            actualdamage = damage.Value * luxureValue.Value;
            actualDamage.Value = actualdamage;
        }
    }

    public void DamageEnemmy()
    {
        if (idoleLuxure.Value == false) // si l'idole n'est pas active
        {
            // While canAttack is false nothing happens, not even the animation.
            if (this.canAttack.Value == true)
            {
                damageObjectAnimation.Play(animationName);
                banditCurrentHP.Value -= damage.Value;
                // Zero counts as a kill, and the hit points are not clamped, so they can go below
                // zero.
                if (banditCurrentHP.Value <= 0)
                {
                    _deathEnemy.Raise();
                }
                else
                {
                    _updateATH.Raise();
                }
                // Deactivating the object and clearing usableCanonBall20 together mark this shot
                // as used.
                gameObject.SetActive(false);
                usableCanonBall20.Value = false;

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
                usableCanonBall20.Value = false;
                if (idoleLuxureSup.Value == true)
                {
                    random = new System.Random(System.DateTime.Now.Millisecond);
                    // Next(1, 10) returns 1 to 9, so a roll of 1 or 2 (a 2 in 9 chance)
                    // reactivates the shot and makes it usable again.
                    reload = random.Next(1, 10);
                    if (reload == 1 || reload == 2)
                    {
                        gameObject.SetActive(true);
                        usableCanonBall20.Value = true;
                    }
                }
            }
        }
        
    }

}
