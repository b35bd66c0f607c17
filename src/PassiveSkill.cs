/*
 * Copies one Entity_PassiveSkill row into an object holding stat modifiers (HP, ATK, DEF, guard,
 * evade, hit, penetration, crit chance and damage, drop, EXP) plus a two-hand flag.
 */
using static Entity_PassiveSkill;

public class PassiveSkill {
	public bool twoHand;

	public PassiveSkill(Param p) {
		ID = p.id;
		Name = p.name;
		HP = p.hp;
		ATK = p.atk;
		DEF = p.def;
		Guard = p.guard;
		Evade = p.evade;
		Hit = p.hit;
		Penetrate = p.penetrate;
		CritPercent = p.critPercent;
		CritDmg = p.critDmg;
		Drop = p.drop;
		EXP = p.exp;
		twoHand = p.isTwoHand;
	}

	public int ID { get; set; }
	public string Name { get; set; }
	public double HP { get; set; }
	public double ATK { get; set; }
	public double DEF { get; set; }
	public double Guard { get; set; }
	public double Evade { get; set; }
	public double Hit { get; set; }
	public double Penetrate { get; set; }
	public double CritPercent { get; set; }
	public double CritDmg { get; set; }
	public double Drop { get; set; }
	public double EXP { get; set; }
}
