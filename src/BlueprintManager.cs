/*
 * Filters the loaded blueprint list by item kind, difficulty, ID or the smith rank needed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BlueprintManager : MonoBehaviour{
	[HideInInspector]public List<Blueprint> blueprints;

	/// <summary>
	/// Blueprints whose NeedSmithRank is above the current smithRank are left out.
	/// </summary>
	public List<Blueprint> FindTarget(Item.Kind kind = Item.Kind.Ingredient, int difficulty = 1) {
		return blueprints.Where (bp => 
			bp.makeProduct.kind == kind
			&& bp.Difficulty == difficulty
			&& !(bp.NeedSmithRank > GameManager.instance.smithRank)
        ).ToList ();
	}
		
	/// <summary>
	/// Keeps the order of ids and adds the default value for any ID with no match.
	/// </summary>
	public LinkedList<Blueprint> FindFromIDs(List<int> ids) {
		LinkedList<Blueprint> list = new LinkedList<Blueprint>();
		foreach (int id in ids) {
			list.AddLast(blueprints.FirstOrDefault(b => b.ID == id));
		}
		return list;
	}

	/// <summary>
	/// Matches the rank exactly, returning only the blueprints unlocked at that rank.
	/// </summary>
	public IEnumerable<Blueprint> FindNewBlueprintsFromRank(int smithRank) {
		return blueprints.Where(bp => bp.NeedSmithRank == smithRank);
	}

	public Blueprint FindBlueprintByID (int id, bool isEquip = true) {
		return blueprints.FirstOrDefault (bp => bp.MakeItemId == id && bp.isEquip == isEquip);
	}
}
