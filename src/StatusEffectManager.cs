using System.Linq;
using UnityEngine;

/// <summary>
/// Puts status effects on fighters, counts them down a turn at a time and takes them off.
/// </summary>
public class StatusEffectManager : MonoBehaviour {

	/// <summary>
	/// A guard effect also puts the fighter's shield under the fighter's object, as the effect's icon.
	/// </summary>
	public void Add(Character c, StatusEffect se) {
		c.statusEffects.Add(se);
		if (se.category == StatusEffect.Category.GUARD_BUFF) {
			BattleManager battleManager = BattleManager.instance;
			se.icon = Instantiate(c.IsPlayer ? battleManager.shieldPrefab : battleManager.shieldEnemyPrefab);
			se.icon.transform.SetParent(c.go.transform, false);
		}
	}

	/// <summary>
	/// Each of c's effects loses one turn; a spent one is removed with its icon.
	/// </summary>
	public void Act(Character c) {
		foreach (StatusEffect se in c.statusEffects.ToList()) {
			se.EffectTurn--;
			if (se.EffectTurn <= 0) {
				RemoveEffect(c, se);
			}
		}
	}

	public void Remove(Character c) {
		foreach (StatusEffect se in c.statusEffects.ToList()) {
			RemoveEffect(c, se);
		}
	}

	private void RemoveEffect(Character c, StatusEffect se) {
		if (se.icon != null) {
			Destroy(se.icon);
		}
		c.statusEffects.Remove(se);
	}
}
