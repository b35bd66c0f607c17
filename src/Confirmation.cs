/*
 * Holds the OK, Speedy and NO buttons and description text for a confirmation panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Confirmation : MonoBehaviour
{
    public Button OK;
    public Button Speedy;
    public Button NO;
    public Text description;
}
