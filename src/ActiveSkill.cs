/*
 * Builds a battle skill from one Entity_ActiveSkill row. It copies the row's fields and turns the
 * range text into a BattleManager.Range. Unless the effect text is "none", it also builds a
 * StatusEffect template from the same row.
 */
using static Entity_ActiveSkill;

public class ActiveSkill {
	public bool isSelf;
	public StatusEffect statusEffectTemplate;
	public double drain;
	public object gift;

	public ActiveSkill(Param p) {
		ID = p.id;
		Name = p.name;
		Description = p.description;
		ActiveTurn = p.activateTurn;
		Damage = p.damage;
		HitCount = 1;
		isSelf = p.isSelf;
		// Range strings not listed in RangeFromString, including misspellings, fall back to Single
		// instead of failing.
		Range = RangeFromString(p.range);

		if (p.effect != "none") statusEffectTemplate = new StatusEffect(p);
	}

	public int ID { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public int ActiveTurn { get; set; }
	public double Damage { get; set; }
	public int HitCount { get; set; }
	public BattleManager.Range Range { get; set; }

	public BattleManager.Range RangeFromString(string s) {
		switch (s) {
			case "all": 	return BattleManager.Range.All;
			case "self": 	return BattleManager.Range.Self;
			case "us": 		return BattleManager.Range.Us;
			default: 		return BattleManager.Range.Single;
		}
	}
}
