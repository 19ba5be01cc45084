using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shows a help message while the pointer is over this UI element.
/// </summary>
public class OnMousePassing : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    #region Variables

    public GameObject message;
    #endregion

    #region Methodes

    public void OnPointerEnter(PointerEventData eventData) //détecte le survolement de la souris
    {
        message.SetActive(true); // permet d'afficher le message d'aide
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        message.SetActive(false); // cache le message
    }
    #endregion
}
