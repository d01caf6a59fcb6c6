/*
 * Shows both dropdowns' selected indices in a text label when the button is pressed.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI  text;

    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField]
    private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked; an index of -1 means nothing is chosen yet,
        // which shows the error text instead.
        text.text = dropdownWithPlaceholder.value > -1 ? "Selected values:\n" + dropdownWithoutPlaceholder.value.ToString() + " - " + dropdownWithPlaceholder.value.ToString() : "Error: Please make a selection";
    }
}
