using System.Linq;
using UnityEngine;

/// <summary>
/// Puts status effects on fighters, counts them down a turn at a time and takes them off.
/// </summary>
public class StatusEffectManager : MonoBehaviour {

	public void Add(Character c, StatusEffect se) {
		c.statusEffects.Add(se);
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
