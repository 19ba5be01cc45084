using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;

/// <summary>
/// Displays saved best boss and bandit win counts from PlayerPrefs. GetInt returns 0 for missing
/// keys.
/// </summary>
public class HighScore : MonoBehaviour
{


    //Valeurs sauvegardées
    public IntReference nbBossSaveWin; //max boss win
    public IntReference nbBanditSaveWin; //max bandit win
    public TMP_Text affiBoss; //ui boss
    public TMP_Text affiBandit; //ui bandit
    void Start()                       //affichage en début de scène
    {
        affiBoss.text = PlayerPrefs.GetInt("highBoss").ToString(); //Affichage boss win
        affiBandit.text = PlayerPrefs.GetInt("highBandit").ToString(); //Affichage bandit win

        PlayerPrefs.Save(); 
    }
}
