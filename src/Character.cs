using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter in battle, player or enemy: stats, current hp, morale toward the active skill and
/// status effects.
/// </summary>
public abstract class Character
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string Image { get; set; }
    public int Position { get; set; }
    public int HP { get; set; }
    public int ATK { get; set; }
    public int DEF { get; set; }

    public ActiveSkill activeSkill;
    public GameObject go;
    public int morale;
    public bool enableSkill;
    public bool soundOn = true;
    public List<StatusEffect> statusEffects = new List<StatusEffect>();

    /// <summary>
    /// The current hp, the same value as CurrentHP.
    /// </summary>
    public int hp;

    public bool IsAlive { get; set; }

    /// <summary>
    /// Setting it also sets IsAlive, so a refill for the next adventure brings a fallen fighter back.
    /// </summary>
    public int CurrentHP
    {
        get { return hp; }
        set
        {
            hp = value;
            IsAlive = hp > 0;
        }
    }

    public abstract int TotalHP { get; }
    public abstract int TotalATK { get; }
    public abstract int TotalDEF { get; }
    public abstract double TotalEvade { get; }
    public abstract double TotalGuard { get; }
    public abstract double TotalHit { get; }
    public abstract double TotalPenetrate { get; }
    public abstract double TotalCritPercent { get; }
    public abstract double TotalCritDmg { get; }
    public abstract bool IsPlayer { get; }
    public abstract Sprite GetSprite { get; }

    public virtual string NameWithColor
    {
        get { return Name; }
    }

    public double DodgeProb
    {
        get { return TotalEvade; }
    }

    public double critProb
    {
        get { return TotalCritPercent; }
    }

    /// <summary>
    /// 1 sword, 2 axe, else 3; a player by the category of the gear in the right hand.
    /// </summary>
    public int AttackType
    {
        get
        {
            Player player = this as Player;
            if (player == null || player.righthand == null) { return 3; }
            if (player.righthand.category == Equip.Category.Sword) { return 1; }
            if (player.righthand.category == Equip.Category.Axe) { return 2; }
            return 3;
        }
    }

    // バフによる影響
    public double BuffValue(StatusEffect.Category category)
    {
        double sum = 0;
        // Every effect in the matching category adds, so stacked buffs of the same kind are
        // summed. The sum is 0 if none match.
        foreach (var status in statusEffects)
        {
            if (status.category == category)
            {
                sum = sum + status.EffectValue;
            }
        }
        return sum;
    }

    public void DecreaseHp(int damage)
    {
        CurrentHP = Math.Max(0, hp - damage);
        go.GetComponent<CharacterScript>().SetHPbarLength(CurrentHP, TotalHP);
    }

    public void IncreaseHp(int value)
    {
        CurrentHP = Math.Min(TotalHP, hp + value);
        go.GetComponent<CharacterScript>().SetHPbarLength(CurrentHP, TotalHP);
    }
}
