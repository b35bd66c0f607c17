using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a fighter's image, hp bar, enemy name and level-up text.
/// </summary>
public class CharacterScript : MonoBehaviour {
	public Image image;
	public Image hpbar;
	public CanvasGroup enemyNameCG;
	public Text enemyName;
	public Text levelup;

	public void SetHPbarLength(int current, int total) {
		hpbar.fillAmount = (float)current / total;
	}
}
