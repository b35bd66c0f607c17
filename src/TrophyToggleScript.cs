/*
 * Init sets the toggle's label text and keeps the description in a field hidden from the
 * Inspector.
 */
using UnityEngine.UI;
using UnityEngine;

public class TrophyToggleScript : MonoBehaviour {
	public Image trophy;
	public Text toggleTxt;
	[HideInInspector] public string description;

	public  void Init(string toggleTxt, string description) {
		this.toggleTxt.text = toggleTxt;
		this.description = description;
	}
}
