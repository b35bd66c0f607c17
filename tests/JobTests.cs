// One short test a job, each through the start's scenes and the player's button presses.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Each fact starts from Play.NewGame, which deletes every file in the run's own save folder
    /// before the start, so no fact depends on another's saves; tests run one at a time because the
    /// assembly disables parallelization, and they all share GameManager.instance.
    /// </summary>
    [Fact]
    public void NewGameTellsTheStoryAndStartsThePairWithStockAndSaves()
    {
        GameManager gm = Play.NewGame();

        // The player with ID 100 comes first and the one with ID 1 second; Play.Fighter picks ID
        // 1, so the fighter is the entry at position 1 and the other sits at -1.
        Assert.Equal(new[] { 100, 1 }, gm.playerManager.players.Select(p => p.ID));
        Assert.Equal(new[] { -1, 1 }, gm.playerManager.players.Select(p => p.Position));
        // Ingredients 1 and 2 start at 30 and ingredients 3 and 4 at 20; the crafting fact expects
        // 28 and 29 after one sword because of these 30s.
        Assert.Equal(new[] { 30, 30, 20, 20 }, new[] { 1, 2, 3, 4 }.Select(Play.Stock));
        Assert.Equal(10, gm.inventoryManager.diamond);
        Assert.Equal(8, gm.placeManager.places.Count);
        Assert.Equal(22, gm.blueprintManager.blueprints.Count);
        Assert.Equal(1, gm.timeManager.collectPlace.ID);
        // A new game writes both the main save and the backup at once, so the backup exists before
        // any explicit Save.
        Assert.True(File.Exists(GameDataManager.PATH));
        Assert.True(File.Exists(GameDataManager.BACKUPPATH));
        // Scenes.Run counts seconds of game time, as the DelayMethod fact shows, so 37 seconds
        // give the opening story time to reach its last line and the diamond count time to appear.
        string shown = Play.Shown(() => Scenes.Run(37));
        Assert.Contains("story: これはそんな二人の冒険の物語。", shown);
        Assert.Contains("diamonds: 10", shown);
        Assert.True(gm.defaultHelp.activeSelf);
    }

    [Fact]
    public void ContinueLoadsTheSaveAndFallsBackToTheBackupWhenItIsBroken()
    {
        GameManager gm = Play.NewGame();
        gm.inventoryManager.diamond = 77;
        gm.smithRank = 3;
        gm.inventoryManager.items.OfType<Ingredient>().First(i => i.ID == 2).favorite = true;
        // Save has to run before the restart, because Play.Start reads only what is on disk.
        gm.Save();

        // Play.Start, unlike NewGame, keeps the save files, so the scene loads them instead of
        // starting over.
        gm = Play.Start();
        Assert.Equal(77, gm.inventoryManager.diamond);
        Assert.Equal(3, gm.smithRank);
        Assert.True(gm.inventoryManager.items.OfType<Ingredient>().First(i => i.ID == 2).favorite);

        // Overwriting only the main file leaves the backup readable, so the next start must show
        // the recovery notice and still load 77 diamonds from it.
        File.WriteAllText(GameDataManager.PATH, "broken");
        string shown = Play.Shown(() => gm = Play.Start());
        Assert.Contains("notice: セーブデータが破損していたため、自動バックアップから復旧しました", shown);
        Assert.Equal(77, gm.inventoryManager.diamond);
    }

    [Fact]
    public void IdleCollectingGathersAtTheChosenPlaceAndShowsTheResults()
    {
        GameManager gm = Play.NewGame();
        // The total across all ingredient stacks is the baseline; each collection is expected to
        // add one unit to it.
        int stock = gm.inventoryManager.items.OfType<Ingredient>().Sum(i => i.Num);
        // Ten minutes away: three collections of three minutes each.
        gm.timeManager.lastCollectedTime = UnbiasedTime.Instance.Now().AddMinutes(-10);

        // Two seconds of frames are enough for the pending away collection to run and for the
        // result to appear.
        string shown = Play.Shown(() => Scenes.Run(2));

        Assert.Contains("collect result: 放置結果", shown);
        // Ten minutes hold three whole three-minute collections (10 / 3 = 3, and the spare minute
        // adds nothing); each adds one ingredient and one EXP to place 1, hence +3 and EXP 3.
        Assert.Equal(stock + 3, gm.inventoryManager.items.OfType<Ingredient>().Sum(i => i.Num));
        Assert.Equal(3, gm.placeManager.FindById(1).EXP);
    }

    [Fact]
    public void CraftingQueueMakesCancelsSpeedsUpAndRanksTheSmithUp()
    {
        GameManager gm = Play.NewGame();
        // With smithExp at 9, the one sword made below is enough to raise smithRank to 2 and show
        // the level-up popup.
        gm.smithExp = 9;

        string shown = Play.Press("make 1");
        Assert.Contains("make notice: 普通の銅の剣の製作を開始", shown);
        // One sword from blueprint 1 takes two of ingredient 1 (30 to 28) and one of ingredient 2
        // (30 to 29) as soon as it is queued, before it is finished.
        Assert.Equal(28, Play.Stock(1));
        Assert.Equal(29, Play.Stock(2));
        // The sword takes 00:01:00 (see the rule fact on make time), so 61 seconds of frames
        // finish it with a second to spare.
        shown = Play.Shown(() => Scenes.Run(61));
        Assert.Contains("made: ", shown);
        Assert.Single(gm.inventoryManager.GetEquip(), e => e.ID == 101);
        Assert.Equal(1, gm.blueprintManager.blueprints[0].EXP);
        Assert.Equal(2, gm.smithRank);
        Assert.True(gm.levelupPopup.activeSelf);
        Assert.Contains("鋼の剣", gm.levelupPopupTxt.text);

        // The first sword has already left the queue, so these nine makes fill it; the tenth is
        // refused and the count stays at 9.
        for (int i = 0; i < 9; i++) Play.Press("make 1");
        Assert.Contains("notice: 製作予約がいっぱいです", Play.Press("make 1"));
        Assert.Equal(9, gm.timeManager.createItemList.Count);

        // Opening the making list and confirming cancels one entry (9 to 8) and gives no item.
        Play.Press("making", "ok");
        Assert.Equal(8, gm.timeManager.createItemList.Count);
        int diamonds = gm.inventoryManager.diamond;
        // Speeding up finishes one entry at once (8 to 7); a one-minute item costs 1 diamond,
        // matching SpentDiamondSpeedMake(1) in the rule facts.
        Play.Press("making", "speedy");
        Assert.Equal(7, gm.timeManager.createItemList.Count);
        Assert.Equal(diamonds - 1, gm.inventoryManager.diamond);
        // With no diamonds, speeding up is refused and the queue keeps its 7 entries.
        gm.inventoryManager.diamond = 0;
        Assert.Contains("notice: ダイヤが足りません", Play.Press("making", "speedy"));
        Assert.Equal(7, gm.timeManager.createItemList.Count);
        // The two equips are the sword finished by time and the one that was sped up; the
        // cancelled entry made nothing.
        Assert.Equal(2, gm.inventoryManager.GetEquip().Count);
    }

    [Fact]
    public void AdventureWalksFightsTheBossDropsAndReturnsHome()
    {
        GameManager gm = Play.NewGame();
        int stock = gm.inventoryManager.items.OfType<Ingredient>().Sum(i => i.Num);

        string shown = Play.Shown(() =>
        {
            Commands.Apply("adventure 1");
            // The fight has to leave the fighter alive but hurt, so that restore has HP to refill;
            // the search gives up after 300 seconds.
            Assert.True(Play.RunUntil(() => Play.Fighter.IsAlive && Play.Fighter.CurrentHP < Play.Fighter.TotalHP, 300));
            Commands.Apply("restore");
            Assert.Equal(Play.Fighter.TotalHP, Play.Fighter.CurrentHP);
            // The adventure counts as over when started turns false, which happens after the boss
            // and the walk home.
            Assert.True(Play.RunUntil(() => !gm.adventureManager.started, 600));
        });

        Assert.Contains("restore: 回復4", shown);
        Assert.Contains("enemy: 森のヌシ", shown);
        Assert.Contains("result: Clear!", shown);
        Assert.Contains("drop: ", shown);
        // One cleared adventure gives place 1 exactly 1 EXP, and the drops raise the ingredient
        // total above the starting stock.
        Assert.Equal(1, gm.placeManager.FindById(1).EXP);
        Assert.True(gm.inventoryManager.items.OfType<Ingredient>().Sum(i => i.Num) > stock);
    }

    [Fact]
    public void AdventureLostShowsTheInterstitialAndRetiringStartsNoBattle()
    {
        GameManager gm = Play.NewGame();
        string shown = Play.Shown(() =>
        {
            // With the extra 3 the new fighter loses, and the adventure is expected to end within
            // 200 seconds.
            Commands.Apply("adventure 1 3");
            Assert.True(Play.RunUntil(() => !gm.adventureManager.started, 200));
        });
        Assert.Contains("result: Lose", shown);
        // After a loss an interstitial is shown.
        Assert.Contains("(ad stand-in) interstitial shown", shown);

        // The encounter wait, or the boss warning, that was running must not bring a battle on the way home.
        void RetireWhen(System.Func<bool> pending)
        {
            Play.Press("adventure 1");
            // HP is refilled on every frame so the fighter cannot lose before the pending state
            // arrives; the wait lasts at most 600 seconds.
            Assert.True(Play.RunUntil(() => { Play.Fighter.CurrentHP = Play.Fighter.TotalHP; return pending(); }, 600));
            // One more second puts the encounter wait or the boss warning partway through its run
            // before the retire.
            Scenes.Run(1);
            Play.Press("retire", "ok");
            // On every frame of the walk home, the state has to stay WAIT; a SEARCH or a battle
            // state here would mean the pending timer fired after the retire.
            while (gm.adventureManager.started)
            {
                Scenes.Frame();
                Assert.Equal(AdventureManager.AdventureStates.WAIT, gm.adventureManager.currentState);
            }
            Assert.All(gm.adventureManager.enemiesGO, e => Assert.False(e.activeSelf));
            Assert.False(gm.adventureManager.bossAppearTxtPanel.activeSelf);
        }
        // The first case retires during the search for an encounter, the second while the boss
        // warning panel is showing.
        RetireWhen(() => gm.adventureManager.currentState == AdventureManager.AdventureStates.SEARCH);
        RetireWhen(() => gm.adventureManager.bossAppearTxtPanel.activeSelf);
    }

    [Fact]
    public void BattleGivesTheLoggedExpWithTheModifierAndASkillItsEffect()
    {
        GameManager gm = Play.NewGame();
        // Setting expUpLvl to 5 makes the exp modifier differ from 1, so the logged total has to
        // include it for the last assert to match.
        gm.rebirthManager.expUpLvl = 5;
        Player fighter = Play.Fighter;
        // Skill 101 is the one whose effect stuns, so the log is expected to show the enemy
        // stunned.
        fighter.activeSkill = gm.skillDatabase.GenerateActiveById(101);

        string shown = Play.Shown(() =>
        {
            Commands.Apply("adventure 1");
            // A fighter who neither hurts nor gets hurt, so that the stunned enemy lives to miss its turn.
            Assert.True(Play.RunUntil(() => fighter.go != null, 10));
            fighter.ATK = 1;
            fighter.DEF = 1000;
            // The first skill button shows only when the skill is ready, which is also when the
            // log prints the ready line.
            Assert.True(Play.RunUntil(() => BattleManager.instance.skillBtn[0].gameObject.activeSelf, 300));
            Commands.Apply("skill 1");
            // Ten seconds let the stunned enemy's turn pass while neither side takes real damage.
            Scenes.Run(10);
            // SetPlayerAttributeByLevel recomputes the stats from the level, as the rule fact
            // shows for ATK, undoing ATK 1 and DEF 1000 so the fighter can win and gain exp.
            fighter.SetPlayerAttributeByLevel();
            Assert.True(Play.RunUntil(() => fighter.Exp > 0, 300));
            Scenes.Run(1);
        });

        Assert.Contains("skill1: ready", shown);
        Assert.Contains("skill: しびれ打ち", shown);
        Assert.Contains("はスタンしている", shown);
        string total = shown.Split('\n').First(l => l.Contains("経験値を計"));
        // The number between 計 and "(" in the total line must equal the fighter's Exp; for
        // example, a line holding 計57( gives the substring "57".
        Assert.Equal(total.Substring(total.IndexOf("計") + 1, total.IndexOf("(") - total.IndexOf("計") - 1), fighter.Exp.ToString());
    }

    [Fact]
    public void InventoryShowsSortsSelectsFavouritesDestroysAndEnhances()
    {
        GameManager gm = Play.NewGame();
        // Weapons 101, 102 and 103 are added at Normal rarity on top of the starting stock.
        for (int i = 0; i < 3; i++) gm.inventoryManager.AddItem(gm.itemDatabase.GenerateEquipById(101 + i, Item.Rarity.Normal));

        // The list numbers are positions, not IDs: IDs 1 and 2 both start at 30, so an x20 stack
        // in first place shows that the Rare sort moved it ahead.
        string shown = Play.Press("items Ingredient Rare");
        Assert.Contains("count: 4/999", shown);
        Assert.Contains("1: 銅鉱石 x20", shown);
        Assert.Contains("3: 鉄鉱石 x30", shown);

        // Sorting by Strength orders the three weapons, and select 2 picks the second one listed,
        // which is item 103.
        shown = Play.Press("items Weapon Strength", "select 2");
        Assert.Contains("1: 普通の手斧\n2: 普通の木づち\n3: 普通の銅の剣", shown);
        Assert.Contains("item: 普通の木づち", shown);
        // The favourite mark blocks destroy, and all three weapons stay.
        Assert.Contains("notice: お気に入り登録中のアイテムは破壊できません", Play.Press("fav", "destroy"));
        Assert.Equal(3, gm.inventoryManager.GetEquip().Count);

        // In multi-select mode, positions 1 and 3 are destroyed together with one confirmation,
        // leaving 103, and the stone count goes to 6.
        Play.Press("multi", "select 1", "select 3", "destroy", "ok");
        Assert.Equal(new[] { 103 }, gm.inventoryManager.GetEquip().Select(e => e.ID));
        Assert.Equal(6, gm.inventoryManager.enhanceStoneNum);

        shown = Play.Press("multi", "items Weapon", "enhance", "ok");
        Assert.Contains("item: 普通の木づち+1", shown);
        // Going from +0 to +1 costs 3 stones (6 to 3); the next press is refused with 3 stones
        // left, so +1 to +2 costs more than 3.
        Assert.Equal(3, gm.inventoryManager.enhanceStoneNum);
        Assert.Contains("notice: 強化石が足りません", Play.Press("enhance", "ok"));
        Assert.Equal(1, gm.inventoryManager.GetEquip()[0].Enhance);
    }

    [Fact]
    public void EquipPutsGearInItsSlotFreesTheOldAndKeepsItAfterLoading()
    {
        GameManager gm = Play.NewGame();
        gm.inventoryManager.AddItem(gm.itemDatabase.GenerateEquipById(101, Item.Rarity.Normal));
        gm.inventoryManager.AddItem(gm.itemDatabase.GenerateEquipById(104, Item.Rarity.Normal));
        int atk = Play.Fighter.TotalATK;

        // With the New sort, position 2 is weapon 101, and "equip 2 1" puts it on the player with
        // ID 1, raising TotalATK.
        Play.Press("items Weapon New", "equip 2 1");
        Assert.Equal(101, Play.Fighter.righthand.ID);
        Assert.True(Play.Fighter.TotalATK > atk);
        // The player with ID 100 cannot wear the category of the item at position 1, so the equip
        // is refused with a notice.
        Assert.Contains("notice: 装備できないカテゴリです", Play.Press("equip 1 100"));
        Play.Press("equip 1 1");
        Assert.Equal(104, Play.Fighter.righthand.ID);
        // Equipping 104 into the same slot frees 101, whose equippedPlayerId goes back to -1.
        Assert.Equal(-1, gm.inventoryManager.GetEquip().First(e => e.ID == 101).equippedPlayerId);

        // Restarting without deleting the saves shows that both the equip and its RightHand slot
        // survive the save and the load.
        Play.Start();
        Assert.Equal(104, Play.Fighter.righthand.ID);
        Assert.Equal((int)Player.BodyParts.RightHand, Play.Fighter.righthand.equippedBody);
    }

    [Fact]
    public void RebirthResetsTheGameKeepsDiamondsAndGrantsPointsToSpend()
    {
        GameManager gm = Play.NewGame();
        // Before canRebirth is set, the rebirth press only shows the condition that opens it.
        Assert.Contains("(rebirth opens after the normal boss of place 8)", Play.Press("rebirth"));
        Play.Fighter.AddExp(1000);
        gm.inventoryManager.diamond = 50;
        gm.smithRank = 4;
        gm.canRebirth = true;

        // Rebirth brings the level and smithRank back to 1, keeps the 50 diamonds, grants 2
        // points, and makes the collect place the very place 1 object again.
        Play.Press("rebirth");
        Assert.Equal(1, Play.Fighter.Level);
        Assert.Equal(1, gm.smithRank);
        Assert.Equal(50, gm.inventoryManager.diamond);
        Assert.Equal(2, gm.rebirthManager.remainSkillPoint);
        Assert.Same(gm.placeManager.FindById(1), gm.timeManager.collectPlace);

        // Each point raises its level by 1, so the two presses spend both points and QualityUp is
        // refused with its level left at 0.
        Play.Press("point ExpUp", "point LessMakeTime");
        Assert.Equal(1, gm.rebirthManager.expUpLvl);
        Assert.Equal(1, gm.rebirthManager.lessMakeTimeLvl);
        Assert.Contains("notice: 転生ポイントが足りません", Play.Press("point QualityUp"));
        Assert.Equal(0, gm.rebirthManager.qualityUpLvl);
    }

    [Fact]
    public void TrophyForBlueprintMasteryGivesDiamondsOnce()
    {
        GameManager gm = Play.NewGame();
        // With EXP at 9, one make brings the blueprint to its maximum; diamonds start at 0 so the
        // reward of 10 can be read exactly.
        gm.blueprintManager.blueprints[0].EXP = 9;
        gm.inventoryManager.diamond = 0;

        // 64 seconds cover the one-minute make time with some to spare.
        string shown = Play.Shown(() => { Commands.Apply("make 1"); Scenes.Run(64); });
        Assert.Contains("trophy: 普通の銅の剣 熟練度MAX\nダイヤ10獲得", shown);
        Assert.Equal(10, gm.inventoryManager.diamond);
        // AddMakeMaster returns false for blueprint 1 once its trophy is given, so the diamonds
        // come only once.
        Assert.False(gm.trophyManager.AddMakeMaster(1, "again"));
    }

    [Fact]
    public void BuyingAnswersUnpaidUntilTheStoreCompletesThePurchase()
    {
        GameManager gm = Play.NewGame();
        // A purchase the store has not completed changes nothing; the diamonds stay at the
        // starting 10.
        Assert.Contains("(billing stand-in) 80_diamond: not paid", Play.Press("buy 80_diamond"));
        Assert.Equal(10, gm.inventoryManager.diamond);
        Assert.Contains("notice: アイテムが利用できない状態のため、購入に失敗しました", Play.Press("buy 5_diamond"));

        // The store object sits in a non-public field, so reflection is used to reach it and
        // complete the purchase directly.
        IAPManager store = (IAPManager)typeof(GameManager).GetField("iapManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gm);
        store.ProcessPurchase(new PurchaseEventArgs(store.controller.products.WithID("80_diamond")));
        // Completing the purchase adds 100 to the 10 already held, which gives 110.
        Assert.Equal(110, gm.inventoryManager.diamond);
    }

    [Fact]
    public void RewardedVideoGivesTenDiamondsOncePerSixHours()
    {
        GameManager gm = null;
        string shown = Play.Shown(() => gm = Play.NewGame());
        Assert.Contains("(ad stand-in) banner at Top", shown);
        // The second video press, one second after the first, is refused with a wait that starts
        // at 5:59, six hours less the elapsed second, and the diamonds rise only once (10 to 20).
        shown = Play.Shown(() => { Commands.Apply("video"); Scenes.Run(1); Commands.Apply("video"); });
        Assert.Contains("notice: 10ダイヤを入手", shown);
        Assert.Contains("(next video in 5:59:", shown);
        Assert.Equal(20, gm.inventoryManager.diamond);
    }

    [Fact]
    public void ShareTakesAScreenshotAndSharesIt()
    {
        GameManager gm = Play.NewGame();
        // The 1.5 seconds give the screenshot time to be written before the share text names its
        // path and confirms the file exists.
        string shown = Play.Shown(() => { Commands.Apply("share"); Scenes.Run(1.5f); });
        Assert.Contains("#俺が叩いてお前が叫ぶ image: " + Application.persistentDataPath + "/oretata.png (file exists)", shown);
    }

    [Fact]
    public void HellClearOfPlaceThreeAsksForAReviewOnceWithTenDiamonds()
    {
        GameManager gm = Play.NewGame();
        // The large exp grant lets the fighter clear place 3 at level 3.
        Play.Fighter.AddExp(96040);
        int diamonds = gm.inventoryManager.diamond;

        string shown = Play.Shown(() =>
        {
            gm.adventureManager.StartAdventure(gm.placeManager.FindById(3), 3);
            // The review dialog shows only after that clear; the two confirmations lead through it
            // to opening the store page.
            Assert.True(Play.RunUntil(() => Scenes.Dialog.gameObject.activeSelf, 600));
            Commands.Apply("ok");
            Commands.Apply("ok");
        });

        Assert.Contains("dialog: ゲームは楽しんでいただけていますか？", shown);
        Assert.Contains("(OpenURL) market://details?id=com.example.game", shown);
        Assert.True(gm.reviewed);
        // 10 for the first hell clear and 10 for the review.
        Assert.Equal(diamonds + 20, gm.inventoryManager.diamond);
    }

    [Fact]
    public void MapShowsPlaceInfoOpensPlacesByRankAndSetsTheCollectPlace()
    {
        GameManager gm = Play.NewGame();
        // Place 1 needs 5 more EXP for its next level, and its info says that Lv2 opens place 2.
        Assert.Contains("次のLvまで:5", MapCtrl.instance.placeInfo.text);
        Assert.Contains("Lv2 <color=green>風の丘</color> 開放", MapCtrl.instance.placeInfo.text);
        // Place 2 is still closed, so both adventure and collect are refused and nothing changes.
        Assert.Contains("notice: この場所はまだ開放されていません", Play.Press("adventure 2"));
        Assert.False(gm.adventureManager.started);
        Assert.Contains("notice: この場所はまだ開放されていません", Play.Press("collect 2"));
        Assert.Equal(1, gm.timeManager.collectPlace.ID);

        // Adding exactly the missing 5 EXP raises place 1 to Lv2 and opens place 2, which the
        // places list printed at that moment shows.
        Assert.Contains("places: 1:はじまりの森 Lv2\n2:風の丘 Lv1", Play.Shown(() => gm.placeManager.FindById(1).AddExp(5)));
        Play.Press("collect 2");
        Assert.Equal(2, gm.timeManager.collectPlace.ID);
        // Place 5 gives a different notice from a closed place: collecting is refused there, and
        // the collect place stays 2.
        Assert.Contains("notice: この場所では採集できません", Play.Press("collect 5"));
        Assert.Equal(2, gm.timeManager.collectPlace.ID);
    }

    [Fact]
    public void HomeScreenScrollsWalksCountsLogsAndShowsTheFrameRate()
    {
        GameManager gm = Play.NewGame();
        GameObject walker = gm.adventureManager.walkers[0];
        float x = walker.transform.localPosition.x;
        gm.inventoryManager.AddDiamond(100);
        Scenes.Run(1);
        int counted = int.Parse(gm.diaText.text);
        // After 100 more diamonds, the counter moves from 10 toward 110 over time, so after one
        // second it shows a value strictly between the two.
        Assert.InRange(counted, 11, 109);
        Assert.NotEqual(x, walker.transform.localPosition.x);
        // The last GUI label shows the frame time and the frames per second in the format the
        // pattern requires.
        Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", GUI.lastLabel);
        BattleLogManager log = gm.GetComponent<BattleLogManager>();
        // Seven lines are pushed, but only the newest five are kept as children of logParent,
        // while line7 still reaches the screen.
        string shown = Play.Shown(() => { for (int i = 1; i <= 7; i++) log.Push("line" + i); Scenes.Run(1.5f); });
        Assert.Contains("log: line7", shown);
        Assert.Equal(5, log.logParent.transform.childCount);

        Play.Press("adventure 1");
        Assert.True(Play.RunUntil(() => gm.adventureManager.currentState == AdventureManager.AdventureStates.SEARCH, 10));
        float offset = gm.adventureManager.bgQuad.GetComponent<Renderer>().material.mainTextureOffset.x;
        Scenes.Run(0.5f);
        // During SEARCH the background texture offset keeps decreasing, so after half a second it
        // is smaller than before.
        Assert.True(gm.adventureManager.bgQuad.GetComponent<Renderer>().material.mainTextureOffset.x < offset);
        // By this point the counter has reached the real total of 110.
        Assert.Equal("110", gm.diaText.text);
    }

    [Fact]
    public void EnhancerHelpersPickFormatNameCopyAndDelay()
    {
        GameManager gm = Play.NewGame();
        List<int> list = new List<int> { 3, 5, 8 };
        Assert.Contains(list.Random(), list);
        Assert.Equal("1,234,567", 1234567.WithComma());
        Assert.Equal("<color=red>x</color>", "x".WithColor("red"));
        Assert.Equal("斧", Equip.Category.Axe.DisplayName());
        Assert.Equal("アクセ", Item.Kind.Accessory.DisplayName());

        Entity_Place.Param place = new Entity_Place.Param { name = "森", ingredientId = new[] { 1, 2 } };
        // DeepCopy copies the array as well: changing the copy's ingredientId leaves the
        // original's first entry at 1.
        Entity_Place.Param copy = (Entity_Place.Param)place.DeepCopy();
        copy.ingredientId[0] = 9;
        Assert.Equal("森", copy.name);
        Assert.Equal(1, place.ingredientId[0]);

        bool called = false;
        // DelayMethod waits one second, so the action has not run at 0.9 seconds and has run by
        // 1.1.
        gm.StartCoroutine(gm.DelayMethod(1f, () => called = true));
        Scenes.Run(0.9f);
        Assert.False(called);
        Scenes.Run(0.2f);
        Assert.True(called);
    }
}
