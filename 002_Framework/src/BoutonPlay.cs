using UnityEngine;
using UnityEngine.SceneManagement;

public class BoutonPlay : MonoBehaviour
{

    /// <summary>
    /// Loads the Lobby scene; the Play button's onClick calls it.
    /// </summary>
    public void traitebutton()  // Charge la scene du combat
    {
        SceneManager.LoadScene("Lobby");
    }

    public void Quitter()  // Permet de quitter le jeu
    {
        Application.Quit();
    }
}
