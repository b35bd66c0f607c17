using System;
using System.Linq;

/// <summary>
/// The rules of one hit: damage, the shield and the guard-up reduction.
/// </summary>
public static class BattleCalculation {
	private const float SHIELD_RATE = 0.7f;
	private const float GUARDUP_RATE = 0.5f;

	/// <summary>
	/// The actor's attack, times skill.Damage when a skill is used, less half of the target's
	/// defence that penetration leaves, times the actor's hit; never negative. For example ATK 20
	/// against DEF 10 with penetration 0.1 and hit 1 gives 20 - 9 / 2 = 15.
	/// </summary>
	public static double AttackDamage(Character actor, Character target, ActiveSkill skill) {
		double attack = actor.TotalATK * (skill != null ? skill.Damage : 1);
		double defence = target.TotalDEF * (1 - Math.Min(actor.TotalPenetrate, 1));
		double damage = (int)((attack - defence / 2) * actor.TotalHit);
		return Math.Max(0, damage);
	}

	/// <summary>
	/// SHIELD_RATE when the target's guard roll succeeds, else 1.
	/// </summary>
	public static float CalcShield(Character target) {
		return UnityEngine.Random.value < target.TotalGuard ? SHIELD_RATE : 1f;
	}

	/// <summary>
	/// GUARDUP_RATE while the target carries a GuardUp effect, else 1.
	/// </summary>
	public static float CalcDamageReduceByCp(Character target) {
		return target.statusEffects.Any(se => se.entity is GuardUp) ? GUARDUP_RATE : 1f;
	}
}
