using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The condition screen's making button: the head of the making queue with its remaining time, and
/// its cancel and speed-up.
/// </summary>
public class ConditionCtrl : MonoBehaviour {
	public static ConditionCtrl instance = null;
	public Text makingTxt;

	void Awake() {
		instance = this;
	}

	void Start() {
		RenewMakingButton();
	}

	/// <summary>
	/// Shows the queue's head, its remaining time and the diamonds that would finish it now.
	/// </summary>
	public void RenewMakingButton() {
		TimeManager timeManager = GameManager.instance.timeManager;
		if (timeManager.createItemList.Count == 0) {
			makingTxt.text = "製作中のアイテムはありません";
			return;
		}
		makingTxt.text = timeManager.createItemList.First().makeProduct.Name + " 残り" + timeManager.ShowRemainMakeTime()
			+ " 予約" + timeManager.createItemList.Count + "件 即完成:ダイヤ" + timeManager.SpentDiamondSpeedMake(timeManager.RemainMakeMin());
	}

	/// <summary>
	/// Asks what to do with the queue's head: OK stops it (its materials are not given back),
	/// Speedy finishes it at once for SpentDiamondSpeedMake diamonds (refused when short), NO closes.
	/// </summary>
	public void TapMaking() {
		TimeManager timeManager = GameManager.instance.timeManager;
		InventoryManager inventory = GameManager.instance.inventoryManager;
		if (timeManager.createItemList.Count == 0) {
			return;
		}
		int dia = timeManager.SpentDiamondSpeedMake(timeManager.RemainMakeMin());
		Confirmation c = GameManager.instance.ConfirmationThree(timeManager.createItemList.First().makeProduct.Name
			+ "の製作を中止しますか？\nダイヤ" + dia + "個で即完成もできます");
		c.OK.onClick.AddListener(() => {
			timeManager.CancelCreatingItem();
			GameManager.instance.Save();
			RenewMakingButton();
		});
		c.Speedy.onClick.AddListener(() => {
			if (inventory.diamond < dia) {
				GameManager.instance.NortificationCommon("ダイヤが足りません");
				return;
			}
			GameManager.instance.displayDiamond(dia, false);
			inventory.diamond -= dia;
			timeManager.CompleteMakeFirstQueue(true);
		});
	}
}
