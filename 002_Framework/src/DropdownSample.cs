/*
 * Displays the selected indices of two TMP dropdowns in a text field when the button handler runs,
 * or an error message if the placeholder dropdown has no selection.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text = null;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder = null;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder = null;

    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked, and -1 counts as no selection. The other
        // dropdown's value is printed whatever it is.
        text.text = dropdownWithPlaceholder.value > -1 ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value : "Error: Please make a selection";
    }
}
