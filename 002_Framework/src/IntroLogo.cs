using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the intro video, then moves to the Menu scene.
/// </summary>
public class IntroLogo : MonoBehaviour
{
    #region Variable

    public UnityEngine.Video.VideoPlayer logovid; //video lors du lancement du jeu

    #endregion

    #region Methodes

    void Start()
    {
        logovid = GetComponent<UnityEngine.Video.VideoPlayer>(); // chargement de la vidéo

        // loopPointReached fires when the video reaches its end, which triggers the scene load.
        logovid.loopPointReached += EndVid; // en fin de vidéo charger la scene menu
    }

    void EndVid(UnityEngine.Video.VideoPlayer vp) // charge la scene menu
    {
        SceneManager.LoadScene("Menu");
    }

    #endregion
}
