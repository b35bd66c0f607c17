using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The make screen: lists the blueprints of one kind and difficulty that the smith's rank allows,
/// and makes the selected one.
/// </summary>
public class MakeCtrl : BaseCtrl {
	public static MakeCtrl instance = null;
	[HideInInspector] public bool isReload;
	public Text blueprintList;
	public Text partialInfo;
	[HideInInspector] public Item.Kind kind = Item.Kind.Weapon;
	[HideInInspector] public int difficulty = 1;
	[HideInInspector] public List<Blueprint> targets = new List<Blueprint>();
	[HideInInspector] public Blueprint selected;

	void Awake() {
		instance = this;
		// The list is built on the first frame, after GameManager.Start has made the blueprints.
		isReload = true;
	}

	void Update() {
		if (isReload) {
			isReload = false;
			Reload();
		}
	}

	public override void Reload() {
		targets = GameManager.instance.blueprintManager.FindTarget(kind, difficulty);
		blueprintList.text = string.Join("\n", targets.Select(bp => bp.ID + ":" + bp.makeProduct.Name));
		if (!targets.Contains(selected)) {
			selected = targets.FirstOrDefault();
		}
		ReloadPartialInfo();
	}

	public void TapTab(Item.Kind kind, int difficulty) {
		this.kind = kind;
		this.difficulty = difficulty;
		Reload();
	}

	public void Select(Blueprint bp) {
		selected = bp;
		ReloadPartialInfo();
	}

	/// <summary>
	/// Shows the selected blueprint's materials against the stock, its mastery and making time.
	/// </summary>
	public void ReloadPartialInfo() {
		if (selected == null) {
			partialInfo.text = string.Empty;
			return;
		}
		InventoryManager inventory = GameManager.instance.inventoryManager;
		string str = selected.makeProduct.Name + " 熟練度:" + selected.EXP + "\n";
		foreach (KeyValuePair<Ingredient, int> m in selected.materials) {
			str += m.Key.Name + " " + inventory.IngredientNum(m.Key.ID) + "/" + m.Value + "\n";
		}
		str += "製作時間:" + GameManager.instance.timeManager.GetTotalCreateTime(selected);
		partialInfo.text = str;
	}

	/// <summary>
	/// Refused with a notice when the queue is full or materials are short; otherwise the
	/// materials are taken and the blueprint joins the making queue.
	/// </summary>
	public void TapMake() {
		TimeManager timeManager = GameManager.instance.timeManager;
		InventoryManager inventory = GameManager.instance.inventoryManager;
		SoundManager.instance.PlayButtonSE();
		if (selected == null) {
			return;
		}
		if (timeManager.IsMakeQueueMax()) {
			GameManager.instance.NortificationCommon("製作予約がいっぱいです");
			return;
		}
		if (selected.materials.Any(m => inventory.IngredientNum(m.Key.ID) < m.Value)) {
			GameManager.instance.NortificationCommon("素材が足りません");
			return;
		}
		foreach (KeyValuePair<Ingredient, int> m in selected.materials) {
			inventory.RemoveItem(GameManager.instance.itemDatabase.GenerateIngredientById(m.Key.ID, m.Value));
		}
		timeManager.MakeItem(selected);
		GameManager.instance.NortificationMake(selected.makeProduct.Name + "の製作を開始");
		GameManager.instance.Save();
		ReloadPartialInfo();
		if (ConditionCtrl.instance != null) {
			ConditionCtrl.instance.RenewMakingButton();
		}
	}
}
