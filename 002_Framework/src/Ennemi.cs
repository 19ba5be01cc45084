/*
 * Holds an enemy's name, level and attack value, and subtracts incoming damage from the referenced
 * bandit hit points.
 */
using UnityEngine;
using ScriptableObjectArchitecture;

public class Ennemi : MonoBehaviour
{
    public string enneminame;
    public int ennemilvl;

    public int damage;

    public IntReference banditCurrentHP;

    public IntReference maxPV;


    public bool TakeDamage(int damage)
    {
        banditCurrentHP.Value -= damage;
        // The result is true once hit points reach zero or below; for example, 5 HP taking 5
        // damage returns true.
        if (banditCurrentHP.Value <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
