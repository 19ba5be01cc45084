using UnityEngine;
using UnityEngine.SceneManagement;

public class BoutonPlay : MonoBehaviour
{

    /// <summary>
    /// Loads the Lobby scene. It is private, so nothing in this class calls it.
    /// </summary>
    void traitebutton()  // Charge la scene du combat
    {
        SceneManager.LoadScene("Lobby");
    }

    public void Quitter()  // Permet de quitter le jeu
    {
        Application.Quit();
    }
}
