// The rules the jobs rest on, through the classes of the scene that the start builds.
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class RuleTests
{
    [Fact]
    public void IngredientsStackByIdInObjectsOfTheInventorysOwn()
    {
        GameManager gm = Play.NewGame();
        // Ingredient 5 is made with a count of 2, and the same object is added twice.
        Ingredient picked = gm.itemDatabase.GenerateIngredientById(5, 2);
        gm.inventoryManager.AddItem(picked);
        gm.inventoryManager.AddItem(picked);
        // Stock stays at 4 after picked.Num changes, and picked is not among the items, so the
        // inventory keeps its own stack object rather than the one passed in.
        picked.Num = 100;
        Assert.Equal(4, Play.Stock(5));
        Assert.DoesNotContain(picked, gm.inventoryManager.items);

        // Removing takes the amount from the stack (4 - 3 = 1); removing the last unit deletes the
        // entry for ID 5.
        gm.inventoryManager.RemoveItem(gm.itemDatabase.GenerateIngredientById(5, 3));
        Assert.Equal(1, Play.Stock(5));
        gm.inventoryManager.RemoveItem(gm.itemDatabase.GenerateIngredientById(5, 1));
        Assert.DoesNotContain(gm.inventoryManager.items, i => i.ID == 5);
        // An ID with no ingredient entry gives null.
        Assert.Null(gm.itemDatabase.GenerateIngredientById(999));
    }

    [Fact]
    public void EquipmentGrowsWithRarityAndRestoresFromItsSave()
    {
        GameManager gm = Play.NewGame();
        Equip normal = gm.itemDatabase.GenerateEquipById(101, Item.Rarity.Normal);
        Equip legend = gm.itemDatabase.GenerateEquipById(101, Item.Rarity.Legend);
        // Normal rarity gives no effects, while Legend gives 3 effects, an Uprate of 1.3 and a
        // higher ATK than Normal.
        Assert.Empty(normal.effects);
        Assert.Equal(3, legend.effects.Count);
        Assert.Equal(1.3, legend.Uprate, 6);
        Assert.True(legend.ATK > normal.ATK);
        // ID 1 is not an equip, so no equip is made from it.
        Assert.Null(gm.itemDatabase.GenerateEquipById(1, Item.Rarity.Normal));

        // A SaveGamedata built from just the legend item yields that item's EquipSavedata as its
        // first eqs entry.
        EquipSavedata saved = new SaveGamedata(new List<Player>(), new List<Item> { legend }, new List<Place>(), new List<Blueprint>(), gm.trophyManager).eqs[0];
        Equip restored = gm.itemDatabase.GenerateEquipBySavedata(saved);
        Assert.Equal(legend.Name, restored.Name);
        // The effect IDs are sorted before comparing, so only the set of effects has to survive
        // the restore, not their order.
        Assert.Equal(legend.effects.Select(e => e.ID).OrderBy(i => i), restored.effects.Select(e => e.ID).OrderBy(i => i));
        saved.id = 999;
        Assert.Null(gm.itemDatabase.GenerateEquipBySavedata(saved));
    }

    [Fact]
    public void LevelIsTheHighestThresholdReachedAndStatsGrowWithIt()
    {
        GameManager gm = Play.NewGame();
        // Level 2 starts at 10 exp, so 9 gives level 1; very large exp stops at 99, and negative
        // exp gives -1.
        Assert.Equal(1, gm.characterDatabase.GetLevel(9));
        Assert.Equal(2, gm.characterDatabase.GetLevel(10));
        Assert.Equal(99, gm.characterDatabase.GetLevel(1000000));
        Assert.Equal(-1, gm.characterDatabase.GetLevel(-1));

        // Growth is per 100 levels, whatever its size.
        Player fighter = Play.Fighter;
        fighter.LastATK = 250;
        fighter.Level = 10;
        fighter.SetPlayerAttributeByLevel();
        // With LastATK 250 at level 10, the growth is 250 × 10 / 100 = 25 on top of FirstATK.
        Assert.Equal(fighter.FirstATK + 25, fighter.ATK);
    }

    [Fact]
    public void SmithGearAndRebirthLevelsShortenMakingAndRaiseQuality()
    {
        GameManager gm = Play.NewGame();
        Blueprint sword = gm.blueprintManager.blueprints[0];
        // Before any bonus, the sword takes 00:01:00.
        Assert.Equal("00:01:00", gm.timeManager.GetTotalCreateTime(sword));

        Player smith = gm.playerManager.players.First(p => p.isBlacksmith);
        gm.inventoryManager.AddItem(gm.itemDatabase.GenerateEquipById(118, Item.Rarity.Normal));
        // Equip 118 on the smith, together with lessMakeTimeLvl 2 and qualityUpLvl 1, gives a
        // make-time factor of 1.3 and a quality bonus of 2, while search time stays at 1.0.
        gm.inventoryManager.Equip(smith, gm.inventoryManager.GetEquip()[0], Player.BodyParts.RightHand);
        gm.rebirthManager.lessMakeTimeLvl = 2;
        gm.rebirthManager.qualityUpLvl = 1;

        Assert.Equal(1.3, gm.playerManager.TotalLessMakeTime, 6);
        Assert.Equal(1.0, gm.playerManager.TotalLessSearchTime, 6);
        Assert.Equal(2, gm.playerManager.TotalQualityUp);
        // 60 seconds / 1.3 = 46.15, shown as 00:00:46.
        Assert.Equal("00:00:46", gm.timeManager.GetTotalCreateTime(sword));
    }

    [Fact]
    public void CollectingAwayStopsAtADaysWorth()
    {
        GameManager gm = Play.NewGame();
        int stock = gm.inventoryManager.items.OfType<Ingredient>().Sum(i => i.Num);
        gm.timeManager.lastCollectedTime = UnbiasedTime.Instance.Now().AddDays(-3);
        Scenes.Run(2);
        // Three days away still give only one day of collections: 24 × 60 / 3 = 480 collections,
        // one unit each.
        Assert.Equal(stock + 24 * 60 / 3, gm.inventoryManager.items.OfType<Ingredient>().Sum(i => i.Num));
    }

    [Fact]
    public void SpeedingUpCostsADiamondForEachFiveMinutesBegun()
    {
        TimeManager time = Play.NewGame().timeManager;
        // The cost is the number of five-unit blocks begun, with at least 1: 0, 1 and 5 cost 1,
        // while 6 costs 2 and 11 costs 3.
        Assert.Equal(new[] { 1, 1, 1, 2, 2, 3 }, new[] { 0, 1, 5, 6, 10, 11 }.Select(time.SpentDiamondSpeedMake));
    }

    [Fact]
    public void DamageUsesAttackDefencePenetrationAndSkillAndIsNeverNegative()
    {
        GameManager gm = Play.NewGame();
        Player fighter = Play.Fighter;
        Enemy slime = gm.characterDatabase.GenerateEnemyById(1);
        ActiveSkill skill = gm.skillDatabase.GenerateActiveById(100);

        double plain = BattleCalculation.AttackDamage(fighter, slime, null);
        // The damage is (TotalATK - TotalDEF × (1 - TotalPenetrate) / 2) × TotalHit, truncated to
        // int; skill 100 raises it.
        Assert.Equal((int)((fighter.TotalATK - slime.TotalDEF * (1 - fighter.TotalPenetrate) / 2) * fighter.TotalHit), plain);
        Assert.True(BattleCalculation.AttackDamage(fighter, slime, skill) > plain);
        slime.DEF = 100000;
        // A defence far above the attack gives 0 damage rather than a negative number.
        Assert.Equal(0, BattleCalculation.AttackDamage(fighter, slime, null));
    }

    [Fact]
    public void DodgeShieldAndGuardUpTakeAllOrPartOfAHitOnlyWhenTheyHoldTheShieldShowsAndAnEnemysBuffsCount()
    {
        GameManager gm = Play.NewGame();
        Enemy slime = gm.characterDatabase.GenerateEnemyById(1);
        slime.Guard = 0;
        // With Guard at 0 the shield factor is exactly 1, and any guard brings it below 1.
        Assert.Equal(1f, BattleCalculation.CalcShield(slime));
        slime.Guard = 1;
        Assert.True(BattleCalculation.CalcShield(slime) < 1f);
        slime.Guard = 0;

        Assert.Equal(1f, BattleCalculation.CalcDamageReduceByCp(slime));
        StatusEffect guard = gm.skillDatabase.GenerateActiveById(103).statusEffectTemplate;
        // The effect of skill 103 lowers the damage factor and sets TotalGuard to its EffectValue.
        guard.Execute(slime, new List<Character> { slime });
        Assert.True(BattleCalculation.CalcDamageReduceByCp(slime) < 1f);
        Assert.Equal(guard.EffectValue, slime.TotalGuard);

        int atk = slime.TotalATK;
        gm.skillDatabase.GenerateActiveById(105).statusEffectTemplate.Execute(slime, new List<Character> { slime });
        // The effect of skill 105 on an enemy multiplies TotalATK by 1.5.
        Assert.Equal((int)(atk * 1.5), slime.TotalATK);

        // A shielded hit shows the shield under the target for a while.
        Player fighter = Play.Fighter;
        Play.Press("adventure 1");
        Assert.True(Play.RunUntil(() => fighter.go != null, 10));
        // A copy of the guard effect with EffectValue 1 makes every hit on the fighter a shielded
        // one, so the shield child has to appear within 60 seconds.
        fighter.statusEffects.Add(new StatusEffect(guard) { EffectValue = 1 });
        System.Func<bool> shown = () => Enumerable.Range(0, fighter.go.transform.childCount).Any(i => fighter.go.transform.GetChild(i).name == "shield");
        Assert.True(Play.RunUntil(shown, 60));
        // Three seconds later the shield child is gone again.
        Scenes.Run(3);
        Assert.False(shown());

        // A dodged hit lets no damage through.
        fighter.statusEffects.Clear();
        // With Evade at 1 the fighter dodges, and each dodge line in the next 60 seconds has to
        // show 0 damage.
        fighter.passiveSkills[0].Evade = 1;
        string[] dodged = Play.Shown(() => Scenes.Run(60)).Split('\n').Where(l => l.Contains("回避")).ToArray();
        Assert.NotEmpty(dodged);
        Assert.All(dodged, l => Assert.Contains("に0ダメージ", l));
    }

    [Fact]
    public void EffectsCountDownAndAreRemovedWhenSpent()
    {
        GameManager gm = Play.NewGame();
        StatusEffectManager effects = gm.GetComponent<StatusEffectManager>();
        Player fighter = Play.Fighter;
        int atk = fighter.TotalATK;
        gm.skillDatabase.GenerateActiveById(100).statusEffectTemplate.Execute(fighter, new List<Character> { fighter });
        Assert.True(fighter.TotalATK > atk);

        // The effect of skill 100 lasts two calls to Act: one entry is still there after the
        // first, none after the second, and TotalATK is back to its value from before.
        effects.Act(fighter);
        Assert.Single(fighter.statusEffects);
        effects.Act(fighter);
        Assert.Empty(fighter.statusEffects);
        Assert.Equal(atk, fighter.TotalATK);

        gm.skillDatabase.GenerateActiveById(101).statusEffectTemplate.Execute(fighter, new List<Character> { fighter });
        // Remove clears an effect at once, without any countdown.
        effects.Remove(fighter);
        Assert.Empty(fighter.statusEffects);
    }

    [Fact]
    public void HpStaysWithinZeroAndTotalAndARefillRevives()
    {
        GameManager gm = Play.NewGame();
        Enemy slime = gm.characterDatabase.GenerateEnemyById(1);
        slime.go = gm.adventureManager.enemiesGO[0];
        slime.CurrentHP = slime.TotalHP;
        Assert.True(slime.IsAlive);

        // Damage beyond TotalHP stops hp at 0, leaves the character dead, and empties the HP bar.
        slime.DecreaseHp(slime.TotalHP + 50);
        Assert.Equal(0, slime.hp);
        Assert.False(slime.IsAlive);
        Assert.Equal(0f, slime.go.GetComponent<CharacterScript>().hpbar.fillAmount);

        slime.CurrentHP = 1;
        // A large heal caps CurrentHP at TotalHP, and a character at 1 HP is alive afterwards.
        slime.IncreaseHp(1000);
        Assert.Equal(slime.TotalHP, slime.CurrentHP);
        Assert.True(slime.IsAlive);
    }
}
