using UnityEngine;
using ScriptableObjectArchitecture;

/// <summary>
/// A one-time coin pickup whose collected state lives in a shared Bool, so it survives scene
/// reloads.
/// </summary>
public class Money_Bonus : MonoBehaviour
{
    #region Variables

    public IntReference Moneybonus; //valeur de la monnaie du bonus

    public IntReference pieceCounter; //valeur de la mondnaie du joueur

    public StringReference piecesText; //traduit la valeur de la monnaie en string


    public BoolReference Bonus_True; //vérification de la possiblité d'ajouter la monnaie du bonus


    public GameObject Money_bonus; //trigger du bonus

    public GameEvent _updateText; //event qui change le text de quantité de la monnaie du joueur
    #endregion

    #region Methodes

    void Start()
    {
        if (Bonus_True.Value == false) //Permet de supprimer les bonus lorsqu'ils sont recupérés
        {
            Money_bonus.SetActive(false);
        }
    }
    /// <summary>
    /// Adds the bonus, refreshes the text and raises the update event. It then clears Bonus_True so
    /// Start hides the bonus next time.
    /// </summary>
    public void MoneyBonus()//Ajoute la valeur du bonus a la valeur de base de la monnaie du joueur
    {
        pieceCounter.Value = pieceCounter.Value + Moneybonus.Value;
        piecesText.Value = pieceCounter.Value.ToString();
        _updateText.Raise();
        Bonus_True.Value = false;
        Money_bonus.SetActive(false);
    }
    #endregion
}
