using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the items, diamonds and enhance stones, and puts gear on the players.
/// </summary>
public class InventoryManager : MonoBehaviour {
	[HideInInspector] public List<Item> items = new List<Item>();
	[HideInInspector] public int diamond;
	[HideInInspector] public int enhanceStoneNum;
	public int maxEquipNum = 100;
	[HideInInspector] public InventorySelector.SortType CurrentSortType = InventorySelector.SortType.New;
	[HideInInspector] public Item.Kind CurrentItemType = Item.Kind.Weapon;

	/// <summary>
	/// An ingredient joins the stack of its ID; the list keeps Ingredient objects of its own,
	/// because callers hand in the same object again and change its Num afterwards. Equipment is
	/// appended.
	/// </summary>
	public void AddItem(Item item) {
		if (item.IsEquippable) {
			items.Add(item);
			return;
		}
		Ingredient ing = (Ingredient)item;
		Ingredient stack = FindIngredient(ing.ID);
		if (stack != null) {
			stack.Num += ing.Num;
		} else {
			items.Add(GameManager.instance.itemDatabase.GenerateIngredientById(ing.ID, ing.Num, ing.favorite));
		}
	}

	/// <summary>
	/// Equipment leaves the list; an ingredient takes its Num off the stack of its ID, and an
	/// emptied stack leaves the list.
	/// </summary>
	public void RemoveItem(Item item) {
		if (item.IsEquippable) {
			items.Remove(item);
			return;
		}
		Ingredient stack = FindIngredient(item.ID);
		if (stack == null) return;
		stack.Num -= ((Ingredient)item).Num;
		if (stack.Num <= 0) items.Remove(stack);
	}

	public int IngredientNum(int id) {
		Ingredient stack = FindIngredient(id);
		return stack == null ? 0 : stack.Num;
	}

	private Ingredient FindIngredient(int id) {
		return items.OfType<Ingredient>().FirstOrDefault(i => i.ID == id);
	}

	public void AddDiamond(int num) {
		// displayDiamond counts from the stored value, so it runs before the value changes.
		GameManager.instance.displayDiamond(num);
		diamond += num;
	}

	public bool UseEnhanceStone(int num) {
		if (enhanceStoneNum < num) return false;
		enhanceStoneNum -= num;
		return true;
	}

	public int FindEquipNum(Item.Kind kind) {
		return items.Count(i => i.kind == kind);
	}

	public List<Equip> GetEquip() {
		return items.OfType<Equip>().ToList();
	}

	/// <summary>
	/// Puts the gear in the player's slot for part, freeing what held that slot and the slot the
	/// gear held before. Only categories in player.equippableCategory are taken. isLoad is set
	/// while a save is being restored, which saves nothing.
	/// </summary>
	public bool Equip(Player player, Equip equip, Player.BodyParts part, bool isLoad = false) {
		if (player == null || !player.equippableCategory.Contains(equip.category)) {
			if (!isLoad) GameManager.instance.NortificationCommon("装備できないカテゴリです");
			return false;
		}
		Unequip(equip);
		Equip old = Slot(player, part);
		if (old != null) Unequip(old);
		SetSlot(player, part, equip);
		equip.equippedPlayerId = player.ID;
		equip.equippedBody = (int)part;
		if (!isLoad) GameManager.instance.Save();
		return true;
	}

	private void Unequip(Equip equip) {
		Player owner = GameManager.instance.playerManager.players.FirstOrDefault(p => p.ID == equip.equippedPlayerId);
		if (owner != null && Slot(owner, (Player.BodyParts)equip.equippedBody) == equip) {
			SetSlot(owner, (Player.BodyParts)equip.equippedBody, null);
		}
		equip.equippedPlayerId = -1;
		equip.equippedBody = -1;
	}

	private Equip Slot(Player player, Player.BodyParts part) {
		switch (part) {
			case Player.BodyParts.RightHand: return player.righthand;
			case Player.BodyParts.LeftHand: return player.lefthand;
			case Player.BodyParts.Head: return player.head;
			case Player.BodyParts.Body: return player.body;
			case Player.BodyParts.Foot: return player.foot;
			default: return player.neck;
		}
	}

	private void SetSlot(Player player, Player.BodyParts part, Equip equip) {
		switch (part) {
			case Player.BodyParts.RightHand: player.righthand = equip; break;
			case Player.BodyParts.LeftHand: player.lefthand = equip; break;
			case Player.BodyParts.Head: player.head = equip; break;
			case Player.BodyParts.Body: player.body = equip; break;
			case Player.BodyParts.Foot: player.foot = equip; break;
			default: player.neck = equip; break;
		}
	}
}
