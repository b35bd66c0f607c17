using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the players and the party, and the smith's crafting modifiers.
/// </summary>
public class PlayerManager : MonoBehaviour {
	[HideInInspector] public List<Player> allPlayers = new List<Player>();
	[HideInInspector] public List<Player> players = new List<Player>();

	public void AddPlayer(Player p) {
		players.Add(p);
	}

	/// <summary>
	/// Players with a Position of 1 or more, in Position order; the smith has Position -1.
	/// </summary>
	public List<Player> Party() {
		return players.Where(p => p.Position >= 1).OrderBy(p => p.Position).ToList();
	}

	public double PartyExpModifier {
		get { return 1 + Party().Sum(p => p.TotalExpModifier); }
	}

	/// <summary>
	/// Making time is divided by this: 1 plus the smith's TimeShort plus the rebirth level's share.
	/// </summary>
	public double TotalLessMakeTime {
		get { return 1 + SmithEquips().Sum(e => e.TimeShort) + GameManager.instance.rebirthManager.lessMakeTimeLvl * RebirthManager.SHARE; }
	}

	/// <summary>
	/// Collecting time is divided by this: 1 plus the smith's CollectShort plus the rebirth level's
	/// share.
	/// </summary>
	public double TotalLessSearchTime {
		get { return 1 + SmithEquips().Sum(e => e.CollectShort) + GameManager.instance.rebirthManager.lessSearchTimeLvl * RebirthManager.SHARE; }
	}

	public int TotalQualityUp {
		get { return SmithEquips().Sum(e => e.QualityUp) + GameManager.instance.rebirthManager.qualityUpLvl; }
	}

	public string ToStringQualityUp(int qualityUp) {
		return "+" + qualityUp;
	}

	private List<Equip> SmithEquips() {
		Player smith = players.FirstOrDefault(p => p.isBlacksmith);
		return smith == null ? new List<Equip>() : smith.AllExistedEquips();
	}
}
