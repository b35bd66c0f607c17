/*
 * Builds a battle enemy from one row of the enemy table, then works out its effective stats by
 * combining the table values with the current status-effect buffs.
 */
using UnityEngine;

public class Enemy : Character
{
    public Enemy(Entity_Enemy.Param p)
    {
        ID = p.id;
        Name = p.name;
        Image = p.image;
        EXP = p.exp;
        HP = p.hp;
        ATK = p.atk;
        DEF = p.def;
        Evade = p.evade;
        Guard = p.guard;
        Hit = p.hit;
        Penetrate = p.penetrate;
        CritPercent = p.critPercent;
        CritDmg = p.critDmg;
        ScaleX = p.scaleX;
        ScaleY = p.scaleY;
        HPbarScaleX = p.hpbarScaleX;
        // The skill is resolved through the GameManager singleton while the enemy is constructed,
        // so GameManager.instance and its skillDatabase must exist before any Enemy is made.
        activeSkill = GameManager.instance.skillDatabase.GenerateActiveById(p.activeSkillId);
    }

    public int EXP { get; set; }
    public double Evade { get; set; }
    public double Guard { get; set; }
    public double Hit { get; set; }
    public double Penetrate { get; set; }
    public double CritPercent { get; set; }
    public double CritDmg { get; set; }
    public int ScaleX { get; set; }
    public int ScaleY { get; set; }
    public int HPbarScaleX { get; set; }

    public override int TotalHP { get { return HP; } }
    /// <summary>
    /// ATK and DEF buffs scale the base value as a fraction, and the cast truncates; for example,
    /// ATK 40 with an ATK_BUFF of 0.25 gives (int)(40 * 1.25) = 50.
    /// </summary>
    public override int TotalATK { get { return (int)(ATK * (1 + BuffValue(StatusEffect.Category.ATK_BUFF))); } }
    public override int TotalDEF { get { return (int)(DEF * (1 + BuffValue(StatusEffect.Category.DEF_BUFF))); } }
    /// <summary>
    /// Evade is capped at 0.7, so a base of 0.6 plus a buff of 0.3 still gives 0.7; the other rates
    /// below add their buffs with no cap.
    /// </summary>
    public override double TotalEvade { get { return System.Math.Min(0.7, Evade + BuffValue(StatusEffect.Category.EVADE_BUFF)); } }
    public override double TotalGuard { get { return Guard + BuffValue(StatusEffect.Category.GUARD_BUFF); } }
    public override double TotalHit { get { return Hit + BuffValue(StatusEffect.Category.HIT_BUFF); } }
    public override double TotalPenetrate { get { return Penetrate + BuffValue(StatusEffect.Category.PENETRATE_BUFF); } }
    public override double TotalCritPercent { get { return CritPercent + BuffValue(StatusEffect.Category.CRITPERCENT_BUFF); } }
    public override double TotalCritDmg { get { return CritDmg + BuffValue(StatusEffect.Category.CRITDMG_BUFF); } }

    public override bool IsPlayer
    {
        get { return false; }
    }

    public override Sprite GetSprite
    {
        // The sprite is loaded from Resources on every read, using the path "Enemy/" plus Image,
        // and is null when no such sprite exists.
        get { return Resources.Load<Sprite>("Enemy/" + Image); }
    }
}
