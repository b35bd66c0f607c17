/*
 * Builds a playable character from a database entry or from saved data, then derives its stats.
 * Fixed values such as base and growth stats, equippable categories and skills come from the
 * database entry. Level-based HP, ATK and DEF are recomputed from them whenever gained experience
 * changes the level. The Total properties combine those stats with the six equipment slots,
 * passive skills and active status buffs each time they are read. The sprite and grade helpers
 * turn the results into display values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Player : Character
{
    /// <summary>
    /// Only used to detect the exact level that earns the level-99 trophy.
    /// </summary>
    private const int MAXLEVEL = 99;
    /// <summary>
    /// A character whose ID equals this value becomes a blacksmith and may equip blacksmith tools
    /// and cloth.
    /// </summary>
    private const int BLACKSMITHID = 100;

    public enum BodyParts {
        RightHand,
        LeftHand,
        Head,
        Body,
        Foot,
        Neck
    }

    public enum Rarity
    {
        /// <summary>
        /// Values run from 1 for Poor to 5 for Legend.
        /// </summary>
        Poor = 1,
        Normal,
        Good,
        Great,
        Legend
    }

    /// <summary>
    /// A null slot means nothing is equipped there; every Total property and sprite helper skips or
    /// substitutes for nulls.
    /// </summary>
    public Equip righthand, lefthand, head, body, foot, neck;

    public bool isBlacksmith;
    /// <summary>
    /// While set, a hit on this player waits, so a guard input can act before the damage lands.
    /// </summary>
    public bool justGuard;
    public int Level {get; set;}
    public int Exp {get; set;}

    /// <summary>
    /// Filled once per construction by SetPlayerFixedAttribute, in blacksmith, sword, axe, ham,
    /// light, heavy order.
    /// </summary>
    public List<Equip.Category> equippableCategory = new List<Equip.Category>();
    public List<PassiveSkill> passiveSkills = new List<PassiveSkill>();

    public int HireEquipId {get; set;}
    public int AppearBlacksmithRank {get; set;}
    public int FirstHP {get; set;}
    public int FirstATK {get; set;}
    public int FirstDEF {get; set;}

    public int LastHP {get; set;}
    public int LastATK {get; set;}
    public int LastDEF {get; set;}

    /// <summary>
    /// A new character from database data starts at level 1 with no experience and Position -1. The
    /// fixed attributes must be set first, because the level formula reads FirstHP, LastHP and the
    /// other growth values.
    /// </summary>
    public Player(Entity_Player.Param p)
    {
        ID = p.id;
        Name = p.name;
        Level = 1;
        Exp = 0;
        Position = -1;
        SetPlayerFixedAttribute(p);
        SetPlayerAttributeByLevel();
    }

    /// <summary>
    /// Only ID, name, level, experience and position come from the save. All fixed attributes are
    /// reloaded from the database by ID, and stats are recomputed from the saved level.
    /// </summary>
    public Player(PlayerSavedata p)
    {
        ID = p.id;
        Name = p.nm;
        Level = p.lv;
        Exp = p.exp;
        Position = p.pos;
        SetPlayerFixedAttribute(GameManager.instance.characterDatabase.GeneratePlayerParamById(ID));
        SetPlayerAttributeByLevel();
    }

    /// <summary>
    /// Reads ID, so ID must already be assigned before this runs.
    /// </summary>
    private void SetPlayerFixedAttribute(Entity_Player.Param p)
    {
        if (ID == BLACKSMITHID)
        {
            isBlacksmith = true;
            equippableCategory.Add(Equip.Category.BlacksmithTool);
            equippableCategory.Add(Equip.Category.BlacksmithCloth);
        }
        HireEquipId = p.hireEquipId;
        AppearBlacksmithRank = p.appearBlacksmithRank;
        FirstHP = p.hp;
        LastHP = p.lastHp;
        FirstATK = p.atk;
        LastATK = p.lastAtk;
        FirstDEF = p.def;
        LastDEF = p.lastDef;
        Image = p.image;
        if (p.categorySword) { equippableCategory.Add(Equip.Category.Sword); }
        if (p.categoryAxe) { equippableCategory.Add(Equip.Category.Axe); }
        if (p.categoryHam) { equippableCategory.Add(Equip.Category.Ham); }
        if (p.categoryLight) { equippableCategory.Add(Equip.Category.Light); }
        if (p.categoryHeavy) { equippableCategory.Add(Equip.Category.Heavy); }

        activeSkill = GameManager.instance.skillDatabase.GenerateActiveById(p.activeSkillId);

        // One passive skill is generated per listed ID; a repeated ID adds the skill twice, and
        // its bonuses then count twice in the Total sums.
        foreach (var skillId in p.passiveSkillId)
        {
            passiveSkills.Add(GameManager.instance.skillDatabase.GeneratePassiveById(skillId));
        }
    }

    public void SetPlayerAttributeByLevel()
    {
        // The growth is per 100 levels: FirstHP 50, LastHP 250, Level 10 gives 50 + 250*10/100 = 75.
        HP = FirstHP + LastHP * Level / 100;
        // Integer division truncates, so LastATK 30 at level 5 adds 150 / 100 = 1.
        ATK = FirstATK + LastATK * Level / 100;
        DEF = FirstDEF + LastDEF * Level / 100;
    }

    /// <summary>
    /// Returns true only when the new experience total maps to a different level, in which case the
    /// stats have already been recomputed.
    /// </summary>
    public bool AddExp(int exp)
    {
        Exp += exp;
        return LevelUp();
    }

    private bool LevelUp()
    {
        // The database maps the accumulated experience total to a level, with -1 meaning no match.
        var newLevel = GameManager.instance.characterDatabase.GetLevel(Exp);
        if (newLevel == -1) {
            Debug.Log("Not found level");
        }
        // Any difference counts, not only a rise, and the stats are recomputed only in that case.
        if (Level != newLevel)
        {
            Level = newLevel;
            SetPlayerAttributeByLevel();
            // The level-50 trophy is given on any level from 50 up, so a gain that jumps past 50
            // still earns it; the trophy manager gives each one only once.
            if (Level == MAXLEVEL)
            {
                GameManager.instance.trophyManager.AddPlayerLevel99(ID, Name);
            }
            if (Level >= 50)
            {
                GameManager.instance.trophyManager.AddPlayerLevel50(ID, Name);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the equipped items in slot order, from right hand to neck, with empty slots dropped;
    /// the list is empty when nothing is equipped.
    /// </summary>
    public List<Equip> AllExistedEquips()
    {
        List<Equip> list = new List<Equip>() {righthand, lefthand, head, body, foot, neck};
        return list.Where(e => e != null).ToList();
    }

    // 装備による体力増加量を反映
    public override int TotalHP
    {
        get {
            List<Equip> list = new List<Equip>() {righthand, lefthand, head, body, foot, neck};
            List<Equip> equips = list.Where(e => e != null).ToList();

            // Flat bonuses are added before the multipliers. HP 100, EnhancedHP 20, equipment mods
            // 0.1 and passive HP 0.2 give 120 * 1.1 * 1.2 = 158.4, truncated to 158. Unlike ATK
            // and DEF, no status buff applies.
            int UpHP = HP + equips.Sum(e => e.EnhancedHP);
            return (int)(UpHP * (1 + equips.Sum(e => e.TotalHPMod)) * (1 + passiveSkills.Sum(p => p.HP)));
        }
    }
    // 装備による攻撃力増加量を反映
    public override int TotalATK
    {
        get {
            List<Equip> list = new List<Equip>() {righthand, lefthand, head, body, foot, neck};
            List<Equip> equips = list.Where(e => e != null).ToList();

            int UpATK = ATK + equips.Sum(e => e.EnhancedATK);
            double buff = BuffValue(StatusEffect.Category.ATK_BUFF);
            // The buff is a third multiplier. UpATK 50, no mods and an ATK buff of 0.5 give 50 * 1
            // * 1 * 1.5 = 75.
            return (int)(UpATK * (1 + equips.Sum(e => e.TotalATKMod)) * (1 + passiveSkills.Sum(p => p.ATK)) * (buff + 1));
        }
    }

    // 装備による守備力増加量を反映
    public override int TotalDEF
    {
        get {
            List<Equip> list = new List<Equip>() {righthand, lefthand, head, body, foot, neck};
            List<Equip> equips = list.Where(e => e != null).ToList();

            int UpDEF = DEF + equips.Sum(e => e.EnhancedDEF);
            double buff = BuffValue(StatusEffect.Category.DEF_BUFF);
            return (int)(UpDEF * (1 + equips.Sum(e => e.TotalDEFMod)) * (1 + passiveSkills.Sum(p => p.DEF)) * (buff + 1));
        }
    }
    // 装備による回避率増加量を反映
    public override double TotalEvade
    {
        get {
            List<Equip> list = new List<Equip>() {righthand, lefthand, head, body, foot, neck};
            List<Equip> equips = list.Where(e => e != null).ToList();

            double evade = equips.Sum(e => e.Evade);
            double buff = BuffValue(StatusEffect.Category.EVADE_BUFF);
            double total = evade + equips.Sum(e => e.TotalEvadeMod) + passiveSkills.Sum(p => p.Evade) + buff;
            // Evade is the only rate capped here, at 0.7. It has no lower bound, and guard, hit,
            // penetrate and crit have no cap.
            if (total > 0.7)
            {
                total = 0.7;
            }
            return total;
        }
    }
    // 装備によるガード率増加量を反映
    public override double TotalGuard
    {
        get {
            List<Equip> list = new List<Equip>() {righthand, lefthand, head, body, foot, neck};
            List<Equip> equips = list.Where(e => e != null).ToList();

            double guard = equips.Sum(e => e.Guard);
            double buff = BuffValue(StatusEffect.Category.GUARD_BUFF);
            return guard + equips.Sum(e => e.TotalGuardMod) + passiveSkills.Sum(p => p.Guard) + buff;
        }
    }
    // 装備による命中率増加量を反映
    public override double TotalHit
    {
        get {
            // Hit starts at 1 and every bonus is added, so a character with no bonuses has exactly
            // 1.0.
            double hit = 1;
            List<Equip> list = new List<Equip>() {righthand, lefthand, head, body, foot, neck};
            List<Equip> equips = list.Where(e => e != null).ToList();

            hit += equips.Sum(e => e.Hit);
            double buff = BuffValue(StatusEffect.Category.HIT_BUFF);
            return hit + equips.Sum(e => e.TotalHitMod) + passiveSkills.Sum(p => p.Hit) + buff;
        }
    }
    // 装備による貫通増加量を反映
    public override double TotalPenetrate
    {
        get {
            // Base penetration is 0.1 before equipment, passive and buff additions.
            double penetrate = 0.1;
            List<Equip> list = new List<Equip>() {righthand, lefthand, head, body, foot, neck};
            List<Equip> equips = list.Where(e => e != null).ToList();

            penetrate += equips.Sum(e => e.Penetrate);
            double buff = BuffValue(StatusEffect.Category.PENETRATE_BUFF);
            return penetrate + equips.Sum(e => e.TotalPenetrateMod) + passiveSkills.Sum(p => p.Penetrate) + buff;
        }
    }
    // 装備によるクリティカル率増加量を反映
    public override double TotalCritPercent
    {
        get {
            // Base critical chance is 0.1; all bonuses are summed onto it.
            double critPercent = 0.1;
            List<Equip> list = new List<Equip>() {righthand, lefthand, head, body, foot, neck};
            List<Equip> equips = list.Where(e => e != null).ToList();

            critPercent += equips.Sum(e => e.CritPercent);
            double buff = BuffValue(StatusEffect.Category.CRITPERCENT_BUFF);
            return critPercent + equips.Sum(e => e.TotalCritPercentMod) + passiveSkills.Sum(p => p.CritPercent) + buff;
        }
    }
    // 装備によるクリティカルダメージ増加量を反映
    public override double TotalCritDmg
    {
        get {
            // Critical damage starts at 2.0, and each bonus is added to this multiplier.
            double critDmg = 2.0f;
            List<Equip> list = new List<Equip>() {righthand, lefthand, head, body, foot, neck};
            List<Equip> equips = list.Where(e => e != null).ToList();

            critDmg += equips.Sum(e => e.CritDmg);
            double buff = BuffValue(StatusEffect.Category.CRITDMG_BUFF);
            return critDmg + equips.Sum(e => e.TotalCritDmgMod) + passiveSkills.Sum(p => p.CritDmg) + buff;
        }
    }
    // 装備による経験値増加量を反映
    public double TotalExpModifier
    {
        get {
            // Has no base value: it is 0 when equipment, rebirth and passive skills add nothing.
            return AllExistedEquips().Sum(e => e.TotalExpMod) + GameManager.instance.rebirthManager.GetExpUp() + passiveSkills.Sum(p => p.EXP);
        }
    }

    // Home画面での表示用
    public Sprite Sprite_Righthand()
    {
        if (righthand != null) { return righthand.GetSprite; }
        // Empty slots return a transparent icon instead of null, so the display always has a
        // sprite.
        return Resources.Load<Sprite>("Icon/transparent");
    }
    public Sprite Sprite_Lefthand()
    {
        if (lefthand != null) { return lefthand.GetSprite; }
        return Resources.Load<Sprite>("Icon/transparent");
    }
    public Sprite Sprite_Head()
    {
        if (head != null) { return head.GetSprite; }
        return Resources.Load<Sprite>("Icon/transparent");
    }
    public Sprite Sprite_Body()
    {
        if (body != null) { return body.GetSprite; }
        return Resources.Load<Sprite>("Icon/transparent");
    }
    public Sprite Sprite_Foot()
    {
        if (foot != null) { return foot.GetSprite; }
        return Resources.Load<Sprite>("Icon/transparent");
    }
    public Sprite Sprite_Neck()
    {
        if (neck != null) { return neck.GetSprite; }
        return Resources.Load<Sprite>("Icon/transparent");
    }
    public override bool IsPlayer
    {
        get { return true; }
    }
    public override Sprite GetSprite
    {
        get {
            // Loads every sprite under Player/ plus the image name on each read and picks the one
            // named with a _3 suffix. Array.Find returns null if none matches.
            Sprite[] sprites = Resources.LoadAll<Sprite>("Player/" + Image);
            return System.Array.Find(sprites, (sprite) => sprite.name.Equals(Image + "_3"));
        }
    }
    public Sprite GetFrontSprite
    {
        get {
            Sprite[] sprites = Resources.LoadAll<Sprite>("Player/" + Image);
            // Same lookup as GetSprite, but for the frame with a _1 suffix.
            return System.Array.Find(sprites, (sprite) => sprite.name.Equals(Image + "_1"));
        }
    }
    public AnimationClip GetWalkAnimationClip
    {
        // The clip is loaded from an Animator path named after the image on each access.
        get { return Resources.Load<AnimationClip>("Animator/" + Image); }
    }
    public override string NameWithColor
    {
        get { return Enhancer.WithColor(Name, "cyan"); }
    }

    /// <summary>
    /// Each category name is followed by a space, so the result has a trailing space; with no
    /// categories it is an empty string.
    /// </summary>
    public string ToStringEquippable()
    {
        string str = string.Empty;
        foreach (Equip.Category category in equippableCategory)
        {
            str += Enhancer.DisplayName(category) + " ";
        }
        return str;
    }

    public string ConvertTotalHit()
    {
        // Thresholds are checked from highest to lowest, and TotalHit is recomputed at each
        // comparison. A value of 1.35 fails 1.5 and 1.4 and returns B. With no bonuses it is 1.0,
        // which gives E.
        if (TotalHit >= 1.500) { return Enhancer.WithColor("S", TextMaster.COLOR_5star); }
        if (TotalHit >= 1.400) { return Enhancer.WithColor("A", TextMaster.COLOR_4star); }
        if (TotalHit >= 1.300) { return Enhancer.WithColor("B", TextMaster.COLOR_3star); }
        if (TotalHit >= 1.200) { return "C"; }
        if (TotalHit >= 1.100) { return "D"; }
        return "E";
    }

    public string ConvertTotalEvade()
    {
        // Because evade is capped at 0.7, S starts well below the cap at 0.25. A value of 0.12
        // returns C.
        if (TotalEvade >= 0.25) { return Enhancer.WithColor("S", TextMaster.COLOR_5star); }
        if (TotalEvade >= 0.20) { return Enhancer.WithColor("A", TextMaster.COLOR_4star); }
        if (TotalEvade >= 0.15) { return Enhancer.WithColor("B", TextMaster.COLOR_3star); }
        if (TotalEvade >= 0.10) { return "C"; }
        if (TotalEvade >= 0.05) { return "D"; }
        return "E";
    }
}
