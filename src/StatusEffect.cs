/*
 * A timed battle effect built from an active skill row, with a category, a duration in turns and a
 * strength. Execute hands a fresh copy to the status effect manager for each target.
 */
using static Entity_ActiveSkill;
using System.Collections.Generic;
using UnityEngine;

public class StatusEffect {
	public enum Category { STUN = 0, ATK_BUFF, CRITPERCENT_BUFF, CRITDMG_BUFF, PENETRATE_BUFF, HIT_BUFF, TAUNT, DEF_BUFF, GUARD_BUFF, EVADE_BUFF, UNKNOWN };
	public Category category; 
	public int EffectTurn { get; set; } //有効期間・ターン
	public double EffectValue { get; set; }
	public GameObject icon;
	public object entity;

	/// <summary>
	/// The copy shares the entity reference and leaves icon unset, so each target holds its own
	/// turn count and icon.
	/// </summary>
	public StatusEffect(StatusEffect se) {
		category = se.category;
		EffectTurn = se.EffectTurn;
		EffectValue = se.EffectValue;
		entity = se.entity;
	}

	public StatusEffect(Param p) {
		category = CategoryFromString(p.effect);
		EffectTurn = p.effectTurn;
		EffectValue = p.effectValue;
		// Only guard effects carry a GuardUp object in entity.
		if (p.effect == "guard") entity = new GuardUp();
	}

	/// <summary>
	/// Puts a copy of this effect on each target.
	/// </summary>
	public void Execute(Character actor, List<Character> targets) {
		foreach (Character target in targets) {
			BattleManager.instance.statusEffectManager.Add(target, new StatusEffect(this));
		}
	}

	private Category CategoryFromString(string s) {
		// Strings not listed, such as "none", map to UNKNOWN.
		switch (s) {
			case "stun": return Category.STUN;
			case "taunt": return Category.TAUNT;

			case "atk": return Category.ATK_BUFF;
			case "def": return Category.DEF_BUFF;
			case "guard": return Category.GUARD_BUFF;
			case "evade": return Category.EVADE_BUFF;
			case "critPercent": return Category.CRITPERCENT_BUFF;
			case "critDamage": return Category.CRITDMG_BUFF;
			case "penetrate": return Category.PENETRATE_BUFF;
			case "hit": return Category.HIT_BUFF;
			default: return Category.UNKNOWN;
		}
	}
}
