/*
 * Models a piece of gear built from an Entity_Equip.Param row, in two flavours: combat gear with
 * scaled HP/ATK/DEF, rate stats and a list of effects, and blacksmith gear with crafting modifiers
 * instead. Both constructors go through Common, which parses kind and category from strings and
 * then fills only one stat group, chosen by ForBlacksmith. Display code (ToString, Value,
 * ConvertHit, ConvertEvade) reads those fields, and enhancement is applied only through the
 * Enhanced* properties. DoEnhance and DestroyStone use GameManager's inventory and blueprint
 * managers for upgrade cost and salvage value. EquipEffect holds one effect's additive modifiers,
 * which Equip sums in its Total*Mod properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Equip : Item
{
    /// <summary>
    /// Category picks the stat group (the two Blacksmith values give crafting stats) and the icon
    /// sheet used by GetSprite.
    /// </summary>
    public enum Category { Sword, Axe, Ham, Light, Heavy, BlacksmithTool, BlacksmithCloth, Unknown }
    public Category category;//装備カテゴリ
    /// <summary>
    /// -1 means not equipped; ItemSelectToggle checks for this value before showing a wearer icon.
    /// </summary>
    public int equippedPlayerId = -1;//装備しているキャラ
    /// <summary>
    /// Also -1 when unequipped; only the restoring constructor sets it.
    /// </summary>
    public int equippedBody = -1;
    /// <summary>
    /// For blacksmith categories the first constructor replaces the passed list with an empty one,
    /// so every Total*Mod sum is zero.
    /// </summary>
    public List<EquipEffect> effects;//技

    /// <summary>
    /// Constructor for a newly made item: Enhance starts at 0 and Common runs first so category is
    /// known before the name and effects are chosen. Blacksmith gear ignores suffix and es; with
    /// prefix "A", suffix "B" and name "C", a tool is named "AC" and a sword "ABC".
    /// </summary>
    public Equip(Entity_Equip.Param p, double uprate, Rarity rarity, List<EquipEffect> es, string prefix = "", string suffix = "")
    {
        Enhance = 0;
        Common(p, uprate);

        if (category == Category.BlacksmithTool || category == Category.BlacksmithCloth)
        {
            Name = prefix + p.name;
            effects = new List<EquipEffect>();
        }
        else
        {
            Name = prefix + suffix + p.name;
            effects = es;
        }
        this.rarity = rarity;
    }

    /// <summary>
    /// Constructor that restores an item: the name is used as given rather than rebuilt, and rty is
    /// cast straight to Rarity, whose values run from 1 to 5.
    /// </summary>
    public Equip(Entity_Equip.Param p, string name, int playerId, int body, double uprate, int rty, int enhance, List<EquipEffect> es,bool fav = false)
    {
        Enhance = enhance;
        Common(p, uprate);
        Name = name;
        equippedPlayerId = playerId;
        equippedBody = body;
        rarity = (Rarity)rty;
        effects = es;
        favorite = fav;
    }

    public int HP { get; set; }
    public int ATK { get; set; }
    public int DEF { get; set; }
    public double Guard { get; set; }//ガード率
    public double Evade { get; set; }//回避率
    public double Hit { get; set; }//命中率
    public double Penetrate { get; set; }//貫通
    public double CritPercent { get; set; }//必殺率
    public double CritDmg { get; set; }//必殺ダメージ
    /// <summary>
    /// Multiplier for the base hp/atk/def; it stays 0 for blacksmith gear because Common skips it.
    /// </summary>
    public double Uprate { get; set; }
    /// <summary>
    /// Enhancement level; DoEnhance keeps it at 10 or below, while the restoring constructor takes
    /// any value.
    /// </summary>
    public int Enhance { get; set; }
    public double TimeShort { get; set; }
    public int QualityUp { get; set; }
    public double CollectShort { get; set; }
    public int Quality { get; set; }


    /// <summary>
    /// Copies the row's identity, then fills one stat group: combat stats for non-blacksmith
    /// categories, with HP/ATK/DEF truncated after scaling (hp 25 at uprate 1.3 gives 32), or
    /// crafting stats otherwise. The other group keeps its default zeros, which Value relies on to
    /// skip entries.
    /// </summary>
    private void Common(Entity_Equip.Param p, double uprate)
    {
        ID = p.id;
        kind = KindFromString(p.kind);
        category = CategoryFromString(p.category);
        Image = p.image;
        if (!ForBlacksmith())
        {

            Uprate = uprate;
            HP = (int)(p.hp * uprate);
            ATK = (int)(p.atk * uprate);
            DEF = (int)(p.def * uprate);
            Hit = p.hit;
            Guard = p.guard;
            Evade = p.evade;
            Penetrate = p.penetrate;
            CritPercent = p.critPercent;
            CritDmg = p.critDmg;
        }
        else
        {
            TimeShort = p.timeShort;
            QualityUp = p.qualityUP;
            CollectShort = p.lessIngredient;
        }

    }

    private bool ForBlacksmith()
    {
        if (category == Category.BlacksmithCloth || category == Category.BlacksmithTool)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Adds 5% of the base per level, truncated only after multiplying by Enhance, with a minimum
    /// step of 1. For example val 30 at Enhance 3 gives 30 + (int)(1.5*3) = 34, while val 10 has
    /// step 0.5, raised to 1, giving 13.
    /// </summary>
    private int Enhanced(int val)
    {
        double addVal = val * 0.05;
        if (addVal < 1)
        {
            addVal = 1;
        }
        return val + (int)(addVal * Enhance);
    }
    /// <summary>
    /// Enhancement raises HP only on accessories; other kinds return the raw value.
    /// </summary>
    public int EnhancedHP
    {
        get
        {
            if (kind == Kind.Accessory)
            {
                return Enhanced(HP);
            }
            return HP;
        }
    }
    /// <summary>
    /// Enhancement raises ATK only on weapons.
    /// </summary>
    public int EnhancedATK
    {
        get
        {
            if (kind == Kind.Weapon)
            {
                return Enhanced(ATK);
            }
            return ATK;
        }
    }
    /// <summary>
    /// The four armour kinds get enhanced DEF; weapons and accessories return the raw value.
    /// </summary>
    public int EnhancedDEF
    {
        get
        {
            if (kind == Kind.Shield || kind == Kind.Helm || kind == Kind.Armor || kind == Kind.Boots)
            {
                return Enhanced(DEF);
            }
            return DEF;
        }
    }



    /// <summary>
    /// Each total sums one field over every effect, so effects must not be null; combat gear takes
    /// it straight from the constructor's es.
    /// </summary>
    public double TotalHPMod { get { return effects.Sum(e => e.HP); } }
    public double TotalATKMod { get { return effects.Sum(e => e.ATK); } }
    public double TotalDEFMod { get { return effects.Sum(e => e.DEF); } }
    public double TotalEvadeMod { get { return effects.Sum(e => e.Evade); } }
    public double TotalGuardMod { get { return effects.Sum(e => e.Guard); } }
    public double TotalHitMod { get { return effects.Sum(e => e.Hit); } }

    public double TotalPenetrateMod { get { return effects.Sum(e => e.Penetrate); } }
    public double TotalCritPercentMod { get { return effects.Sum(e => e.CritPercent); } }
    public double TotalCritDmgMod { get { return effects.Sum(e => e.CritDmg); } }
    public double TotalExpMod { get { return effects.Sum(e => e.EXP); } }


    /// <summary>
    /// Only Sword, Axe and Ham have their own sheet; every other category, blacksmith and Unknown
    /// included, searches "gear". Each access loads the whole folder and returns null when no
    /// sprite name equals Image.
    /// </summary>
    public override Sprite GetSprite
    {
        get
        {
            string filterStr;
            switch (category)
            {
                case Category.Sword:
                    filterStr = "sword";
                    break;
                case Category.Axe:
                    filterStr = "axe";
                    break;
                case Category.Ham:
                    filterStr = "ham";
                    break;
                default:
                    filterStr = "gear";
                    break;
            }

            Sprite[] sprites = Resources.LoadAll<Sprite>("Icon/" + filterStr);
            Sprite returnSprite = Array.Find(sprites, (sprite) => { return sprite.name.Equals(Image); });
            return returnSprite;
        }
    }


    /// <summary>
    /// "weapon" must match exactly, while the others use Contains and are tested in order, so a
    /// string holding both "shield" and "helm" becomes Shield. Anything unmatched is logged and
    /// becomes Unknown.
    /// </summary>
    public Kind KindFromString(string s)
    {
        if (s == "weapon") { return Kind.Weapon; }
        if (s.Contains("shield")) { return Kind.Shield; }
        if (s.Contains("helm")) { return Kind.Helm; }
        if (s.Contains("armor")) { return Kind.Armor; }
        if (s.Contains("boots")) { return Kind.Boots; }
        if (s.Contains("accessory")) { return Kind.Accessory; }
        Debug.Log("Unexpected error:Kind.Unexpected");
        return Kind.Unknown;
    }
    /// <summary>
    /// Only exact, case-sensitive matches are recognised; anything else is logged and becomes
    /// Unknown.
    /// </summary>
    public Category CategoryFromString(string s)
    {
        if (s == "sword") { return Category.Sword; }
        if (s == "axe") { return Category.Axe; }
        if (s == "ham") { return Category.Ham; }
        if (s == "light") { return Category.Light; }
        if (s == "heavy") { return Category.Heavy; }
        if (s == "blacksmithtool") { return Category.BlacksmithTool; }
        if (s == "blacksmithcloth") { return Category.BlacksmithCloth; }
        Debug.Log("Unexpected error:Category.Unexpected");
        return Category.Unknown;
    }

    public override bool IsEquippable
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Maps Hit into six label tiers in steps of 0.1, colouring the top three; 0.35 falls in the
    /// third tier with COLOR_3star. Values below 0.1, negatives included, get the lowest label.
    /// </summary>
    public string ConvertHit()
    {
        if (Hit >= 0.5)
        {
            return Enhancer.WithColor("爆大UP", TextMaster.COLOR_5star);
        }
        else if (Hit >= 0.4)
        {
            return Enhancer.WithColor("特大+", TextMaster.COLOR_4star);
        }
        else if (Hit >= 0.3)
        {
            return Enhancer.WithColor("大+", TextMaster.COLOR_3star);
        }
        else if (Hit >= 0.2)
        {
            return "中+";
        }
        else if (Hit >= 0.1)
        {
            return "小UP";
        }
        else 
        {
            return "微小UP";
        }

    }
    /// <summary>
    /// Same six-tier ladder as ConvertHit at half the thresholds, in steps of 0.05.
    /// </summary>
    public string ConvertEvade()
    {
        if (Evade >= 0.25)
        {
            return Enhancer.WithColor("爆大UP", TextMaster.COLOR_5star);
        }
        else if (Evade >= 0.20)
        {
            return Enhancer.WithColor("特大+", TextMaster.COLOR_4star);
        }
        else if (Evade >= 0.15)
        {
            return Enhancer.WithColor("大+", TextMaster.COLOR_3star);
        }
        else if (Evade >= 0.10)
        {
            return "中+";
        }
        else if (Evade >= 0.05)
        {
            return "小UP";
        }
        else
        {
            return "微小UP";
        }

    }


    /// <summary>
    /// Adds "+N" after the name only when enhanced, then the stat line, then every effect's
    /// coloured name followed by a space.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        string enhanceStr = string.Empty;
        if (Enhance > 0)
        {
            enhanceStr = "+" + Enhance;
        }

        str += Name + enhanceStr + "\n";
        str += Value();
        str += "\n";
        foreach (EquipEffect effect in effects)
        {
            str += effect.NameWithColor + " ";
        }

        return str;
    }

    public string ToStringValue()
    {
        return Value();
    }
    /// <summary>
    /// Builds a space-separated stat line that skips zero fields and always ends with the
    /// category's display name in brackets. The zero checks use base HP/ATK/DEF but the shown
    /// numbers are the enhanced ones; rates are multiplied by 100 to show as percentages, except
    /// Hit and Evade, which show tier labels.
    /// </summary>
    private string Value()
    {
        string temp = string.Empty;

        if (ForBlacksmith())
        {
            if (TimeShort != 0)
            {
                temp += "製作速度:" + TimeShort * 100 + "% ";
            }
            if (QualityUp != 0)
            {
                // QualityUp is an integer level, so its text comes from playerManager rather than
                // a percentage.
                temp += "製作品質:" + GameManager.instance.playerManager.ToStringQualityUp(QualityUp) + " ";
            }
            if (CollectShort != 0)
            {
                temp += "採集速度:" + CollectShort * 100 + "% ";
            }

        }
        else
        {

            if (HP != 0)
            {
                temp += "HP:" + EnhancedHP + " ";
            }
            if (ATK != 0)
            {
                temp += "ATK:" + EnhancedATK + " ";
            }
            if (DEF != 0)
            {
                temp += "DEF:" + EnhancedDEF + " ";
            }
            if (Hit != 0)
            {
                temp += "命中:" + ConvertHit() + " ";
            }
            if (Guard != 0)
            {
                temp += "ガード:" + Guard * 100 + "% ";
            }
            if (Evade != 0)
            {
                temp += "回避:" + ConvertEvade() + " ";
            }
            if (Penetrate != 0)
            {
                temp += "貫通:" + Penetrate * 100 + "% ";
            }
            if (CritPercent != 0)
            {
                temp += "必殺率:" + CritPercent * 100 + "% ";
            }
            if (CritDmg != 0)
            {
                temp += "必殺ダメ:" + CritDmg * 100 + "% ";
            }
        }
        temp += "[" + Enhancer.DisplayName(category) + "]";
        return temp;
    }
    /// <summary>
    /// Cost grows with the next level: going from +0 costs 3, from +9 costs 30, so reaching +10
    /// from +0 takes 165 stones in all.
    /// </summary>
    public int NeedEnhanceStone()
    {
        return (Enhance + 1) * 3;
    }
    /// <summary>
    /// The cap is checked before any stones are spent, and Enhance rises only when UseEnhanceStone
    /// reports success; both failure paths post a notification and return false.
    /// </summary>
    public bool DoEnhance()
    {
        if (Enhance >= 10)
        {
            GameManager.instance.NortificationCommon("強化値が最大です");
            return false;
        }

        if (GameManager.instance.inventoryManager.UseEnhanceStone(NeedEnhanceStone()))
        {
            Enhance++;
            return true;
        }
        else
        {
            GameManager.instance.NortificationCommon("強化石が足りません");
            return false;
        }
    }
    /// <summary>
    /// Salvage value comes from the first blueprint whose product shares this ID; the formula
    /// reduces to Difficulty plus the rarity's number, so Difficulty 3 on a Great item (4) gives 7.
    /// With no matching blueprint it logs and returns 0.
    /// </summary>
    public int DestroyStone()
    {
        var blueprint = GameManager.instance.blueprintManager.blueprints.FirstOrDefault(bp => bp.makeProduct.ID == ID);
        if (blueprint == null) { Debug.Log("Not found"); return 0; }
        return (blueprint.Difficulty * 2 + (int)rarity * 2)/2;
    }
}

/// <summary>
/// Holds one effect's modifiers as doubles, unlike Equip's integer base stats; Equip only adds them
/// up and never applies them to its own fields.
/// </summary>
public class EquipEffect
{
    public EquipEffect(Entity_EquipEffect.Param p)
    {
        ID = p.id;
        Name = p.name;
        // The row's number is cast directly, so it should be one of Rarity's values 1 to 5.
        rarity = (Item.Rarity)p.rarity;
        HP = p.hp;
        ATK = p.atk;
        DEF = p.def;
        Guard = p.guard;
        Evade = p.evade;
        Hit = p.hit;
        Penetrate = p.penetrate;
        CritPercent = p.critPercent;
        CritDmg = p.critDmg;
        EXP = p.exp;
    }

    public Item.Rarity rarity;

    public int ID { get; set; }
    public String Name { get; set; }
    public double HP { get; set; }
    public double ATK { get; set; }
    public double DEF { get; set; }
    public double Guard { get; set; }
    public double Evade { get; set; }
    public double Hit { get; set; }
    public double Penetrate { get; set; }
    public double CritPercent { get; set; }
    public double CritDmg { get; set; }
    public double EXP { get; set; }

    /// <summary>
    /// Colours by rarity with named colours rather than the TextMaster constants used by
    /// Item.NameWithColor; Poor and Normal return the plain name.
    /// </summary>
    public String NameWithColor
    {
        get
        {
            switch (rarity)
            {
                case Item.Rarity.Good:
                    return Enhancer.WithColor(Name, "aqua");
                case Item.Rarity.Great:
                    return Enhancer.WithColor(Name, "orange");
                case Item.Rarity.Legend:
                    return Enhancer.WithColor(Name, "red");
                default:
                    return Name;
            }
        }
    }
}
