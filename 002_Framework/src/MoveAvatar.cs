using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using ScriptableObjectArchitecture;

/// <summary>
/// Moves the hero between minX and maxX, shows the random signs, and handles healing and shop
/// contacts.
/// </summary>
public class MoveAvatar : MonoBehaviour
{
    public float speed = 5.0f;
    private float minX = -8.0f; // Adjust these values based on your game's boundaries
    private float maxX = 8.0f;
    private int nbrandom;
    private int nbrandom2;
    public int avatarlvl;

    private int nbInteraction;
    public Animator animator;
    public Animator marchand;


    System.Random random;
    Scene currentScene;

    public GameObject panneauSoinLeft;
    public GameObject panneauFightLeft;
    public GameObject panneauMarchandLeft;

    public GameObject panneauFightRight;
    public GameObject panneauMarchandRight;
    public GameObject panneauSoinRight;

    public TMP_Text eTexte;
    private bool canInteract;
    public GameObject bulleDialogue;
    public GameObject shop;

    public GameObject battlesystem;


    private float horizontalInput;

    private BattleSystem winChecker;

    public IntReference avatarCurrentPV;
    public IntReference avatarMaxPV;
    void Start()
    {
        animator = GetComponent<Animator>();
        currentScene = SceneManager.GetActiveScene();
        if (battlesystem != null)
            winChecker = battlesystem.GetComponent<BattleSystem>();
        // The sign rolls happen only outside Menu. In Menu, both rolls stay 0 and no sign is
        // shown.
        if (currentScene.name != "Menu")
        {
            random = new System.Random(System.DateTime.Now.Millisecond);
            // The upper bounds are exclusive, so nbrandom is 1..9 and nbrandom2 is 11..19.
            nbrandom = random.Next(1, 10);
            nbrandom2 = random.Next(11, 20);
        }
        // All signs start hidden. Update then shows exactly one sign per side from the rolls.
        panneauSoinLeft.SetActive(false);
        panneauMarchandLeft.SetActive(false);
        panneauFightLeft.SetActive(false);
        panneauSoinRight.SetActive(false);
        panneauMarchandRight.SetActive(false);
        panneauFightRight.SetActive(false);

        if(eTexte != null && bulleDialogue != null)
        {
            eTexte.enabled = false;
            bulleDialogue.SetActive(false);
        }


    }

    /// <summary>
    /// Movement is allowed when a BattleSystem exists and the battle is WON, or when there is none
    /// and the scene is not Fight.
    /// </summary>
    void Update()
    {
        if (winChecker != null)
        {
            if(winChecker.state == BattleState.WON)
            { 
                PlayerInput();
            }
        }
        else if(currentScene.name != "Fight")
        {
            {
                PlayerInput();
            }
        }

      
        // permet de changer l'animation du personnage en fonction de sa direction
        if (horizontalInput > 0)
        {
            animator.SetBool("isWalking", true);
            animator.SetBool("isFacingLeft", false);
        }
        else if (horizontalInput < 0)
        {
            animator.SetBool("isFacingLeft", true);
            animator.SetBool("isWalking", true);
        }
        else if (horizontalInput == 0)
        {
            animator.SetBool("isWalking", false);
            animator.SetBool("isFacingLeft", false);
        }

        if (nbrandom == 1 || nbrandom == 2) // affiche le panneaux de soin a gauche si le random est <= à 2
        {
            panneauSoinLeft.SetActive(true);
        }
        else if (nbrandom == 3 || nbrandom == 4) // affiche le panneaux du marchand a gauche si le random est >= à 3 et <= à 4
        {
            panneauMarchandLeft.SetActive(true);
        }
        else if (nbrandom > 4 && nbrandom <= 10) // affiche le panneaux du fight a gauche si le random est >= 5 et <= à 10
        {
            panneauFightLeft.SetActive(true);
        }

        if (nbrandom2 == 11 || nbrandom2 == 12) // affiche le panneaux de soin a droit si le random est <= à 2
        {
            panneauSoinRight.SetActive(true);
        }
        else if (nbrandom2 == 13 || nbrandom2 == 14) // affiche le panneaux du marchand a droit si le random est >= à 3 et <= à 4
        {
            panneauMarchandRight.SetActive(true);
        }
        else  if (nbrandom2 > 14 && nbrandom2 <= 20) // affiche le panneaux du fight a droit si le random est >= 5 et <= à 10
        {
            panneauFightRight.SetActive(true);
        }



    }
    /// <summary>
    /// The Heal tag restores full HP. Dialogue offers the E prompt only before the first
    /// interaction.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) //Permet d'instancier le texte du marchand et soigner le joueur
    {
        string caseEvent = collision.gameObject.transform.tag;
        switch (caseEvent)
        {
            case "Heal":
                avatarCurrentPV.Value = avatarMaxPV.Value;
                break;
            case "Dialogue":
                if(nbInteraction < 1)
                {
          
                    eTexte.enabled = true;
                    canInteract = true;
                }
                break;
        }
    }

    /// <summary>
    /// Leaving the merchant hides the prompt and bubble and stops the merchant's animation.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision) // Permet de disparaitre le texte du marchand si le joueur quitte le collider
    {
        string caseEvent = collision.gameObject.transform.tag;
        switch (caseEvent)
        {
            case "Dialogue":
                canInteract = false;
                eTexte.enabled = false;
                bulleDialogue.SetActive(false);
                marchand.SetBool("isInteracting", false);
                break;
        }
    }

    /// <summary>
    /// Reads input, moves the hero, clamps x to the scene bounds, and starts the shop dialogue on
    /// E.
    /// </summary>
    void PlayerInput() //Permet de deplacer le joueur
    {
        horizontalInput = Input.GetAxis("Horizontal"); // valeur des touches de mouvement
        // Scaling by deltaTime makes the speed about 5 units per second, independent of frame
        // rate.
        Vector3 movement = new Vector3(horizontalInput * speed * Time.deltaTime, 0f, 0f); // vecteur supérieur de 0
        transform.Translate(movement);          // permet de deplacer le joueur de 0 sur cette direction
     

        // Clamp the player's position within the specified boundaries
        float clampedX = Mathf.Clamp(transform.position.x, minX, maxX); // défini la limite position x du joueur
        transform.position = new Vector3(clampedX, transform.position.y, transform.position.z); // applique cette valeur








        // canInteract is cleared and nbInteraction incremented, so the shop opens only once per
        // scene.
        if (Input.GetKeyDown(KeyCode.E) && canInteract == true)
        {
            marchand.SetBool("isInteracting", true);
            bulleDialogue.SetActive(true);
            StartCoroutine(ShowShop());
            canInteract = false;
            eTexte.enabled = false;
            nbInteraction++;

        }
    }

    /// <summary>
    /// Returns true when HP falls to zero or below. HP is not clamped and may go negative.
    /// </summary>
    public bool TakeDamage(int damage) // Permet d'appliquer les dégâts de l'ennemi sur le joueur, et verifie si le joueur est en dessous de 0
    {
        avatarCurrentPV.Value -= damage;
        if (avatarCurrentPV.Value <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The speech bubble shows for 1.5 seconds, then the shop replaces it.
    /// </summary>
    IEnumerator ShowShop()
    {
        yield return new WaitForSeconds(1.5f); // Wait 
  
        shop.SetActive(true);
   
        bulleDialogue.SetActive(false);
    }
}
