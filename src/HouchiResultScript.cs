/*
 * Exposes one UI Text, used as a title, for assignment.
 */
using UnityEngine;
using UnityEngine.UI;

public class HouchiResultScript : MonoBehaviour {
    public Text title;
}
