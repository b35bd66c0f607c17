// The engine's part of the start: builds the game's two scenes as the editor would hold them, with
// the tables from Data/ and every inspector reference that the scripts use, and runs the frames.
// No layout and no art: each object has a name and the components the scripts look up.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds both scenes from code and steps the engine. It also keeps the inventory screen and the
/// two dialogs that Commands reaches directly.
/// </summary>
public static class Scenes
{
    public static InventorySelector Inventory;
    public static Confirmation Dialog;
    public static Confirmation Dialog3;
    /// <summary>
    /// Holds the panels already announced while they stay shown. A panel leaves the set when it
    /// hides, so its next appearance is announced again.
    /// </summary>
    static HashSet<GameObject> shown = new HashSet<GameObject>();

    public static float FrameTime
    {
        // This is the seconds per frame at the target frame rate. With no positive target set, it
        // falls back to 30 fps, about 0.033 s.
        get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30; }
    }

    /// <summary>
    /// True once scene "ore" is built and GameManager.Start has run.
    /// </summary>
    public static bool Ready
    {
        // placeManager.places is null until GameManager has started, so a built but not yet
        // started scene still counts as not ready.
        get { return GameManager.instance != null && GameManager.instance.placeManager.places != null; }
    }

    /// <summary>
    /// A fresh run of the game: clears the engine and the scripts' static instances, then builds the
    /// title scene, whose TitleCtrl loads scene "ore".
    /// </summary>
    public static void Start()
    {
        Engine.Clear();
        // Static instances outlive a run. Clearing them keeps Ready and Commands from reaching the
        // previous run's objects.
        GameManager.instance = null;
        BattleManager.instance = null;
        SoundManager.instance = null;
        MakeCtrl.instance = null;
        MapCtrl.instance = null;
        ConditionCtrl.instance = null;
        // Clearing the set lets panels that were shown in the last run be announced again.
        shown.Clear();
        // Registering both builders lets a scene load by name build its objects. Only the title
        // scene is built directly here.
        SceneManager.Register("title", BuildTitle);
        SceneManager.Register("ore", BuildOre);
        BuildTitle();
    }

    /// <summary>
    /// One frame. A skill button or a battle drop that has just appeared is announced, as the
    /// screen would show it (their texts are set before they appear, so they print nothing).
    /// </summary>
    public static void Frame()
    {
        Engine.Step(FrameTime);
        // Until the game scene has started, its battle and adventure objects can't be read, so the
        // frame only steps the engine.
        if (!Ready) return;
        List<Button> skills = BattleManager.instance.skillBtn;
        for (int i = 0; i < skills.Count; i++) Announce(skills[i].gameObject, "ready");
        GameObject drop = GameManager.instance.adventureManager.battleAcquire;
        // The regex removes rich-text tags, so "<b>Sword</b>" prints as "Sword".
        Announce(drop, Regex.Replace(drop.GetComponentInChildren<Text>().text, "<[^>]*>", ""));
    }

    static void Announce(GameObject panel, string text)
    {
        // The text prints only on the frame the panel turns from hidden to shown, not on every
        // frame it stays up.
        bool now = panel.activeInHierarchy;
        if (now && !shown.Contains(panel)) Console.WriteLine(panel.name + ": " + text);
        if (now) shown.Add(panel);
        else shown.Remove(panel);
    }

    /// <summary>
    /// Runs the given seconds of game time at once, without pacing.
    /// </summary>
    public static void Run(float seconds)
    {
        // Frames are whole steps of FrameTime, so a partial frame rounds up. At 30 fps, 0.05 s
        // runs 2 frames, and zero or negative seconds run none.
        for (float t = 0; t < seconds; t += FrameTime) Frame();
    }

    static void BuildTitle()
    {
        GameObject title = Make("title");
        // TitleCtrl gets its loading text in the same statement that adds it.
        title.AddComponent<TitleCtrl>().loading = Add<Text>("loading", title);
    }

    static void BuildOre()
    {
        // GameManager's object holds the managers and its children the databases; it is activated
        // last, so that each Awake finds them, and its components start first.
        GameObject gmGO = Make("GameManager", null, false);
        // Components whose fields are filled further down are kept in locals. The others are only
        // added.
        InventoryManager inventory = gmGO.AddComponent<InventoryManager>();
        gmGO.AddComponent<PlayerManager>();
        AdventureManager adventure = gmGO.AddComponent<AdventureManager>();
        TimeManager time = gmGO.AddComponent<TimeManager>();
        gmGO.AddComponent<PlaceManager>();
        gmGO.AddComponent<BlueprintManager>();
        gmGO.AddComponent<TrophyManager>();
        gmGO.AddComponent<RebirthManager>();
        BattleManager battle = gmGO.AddComponent<BattleManager>();
        BattleLogManager log = gmGO.AddComponent<BattleLogManager>();
        gmGO.AddComponent<StatusEffectManager>();
        GameManager gm = gmGO.AddComponent<GameManager>();

        PlaceDatabase places = Add<PlaceDatabase>("place database", gmGO);
        // Set fills the databases' private serialized table fields by name. A name with no
        // matching field makes GetField return null, and SetValue then throws.
        Set(places, "placeEntity", Table<Entity_Place>());
        Set(places, "levelEntity", Table<Entity_PlaceLevel>());
        Set(Add<BlueprintDatabase>("blueprint database", gmGO), "blueprintEntity", Table<Entity_Blueprint>());
        SkillDatabase skills = Add<SkillDatabase>("skill database", gmGO);
        Set(skills, "activeEntity", Table<Entity_ActiveSkill>());
        Set(skills, "passiveEntity", Table<Entity_PassiveSkill>());
        ItemDatabase items = Add<ItemDatabase>("item database", gmGO);
        Set(items, "ingredientEntity", Table<Entity_Ingredient>());
        Set(items, "equipEntity", Table<Entity_Equip>());
        Set(items, "effectEntity", Table<Entity_EquipEffect>());
        Set(items, "prefixEntity", Table<Entity_EquipPrefix>());
        CharacterDatabase characters = Add<CharacterDatabase>("character database", gmGO);
        Set(characters, "playerEntity", Table<Entity_Player>());
        Set(characters, "enemyEntity", Table<Entity_Enemy>());
        Set(characters, "levelEntity", Table<Entity_Level>());

        // The sound manager sits on its own root object and gets two audio sources, one each for
        // music and effects.
        SoundManager sound = Add<SoundManager>("sound", null);
        sound.bgmSource = sound.gameObject.AddComponent<AudioSource>();
        sound.seSource = sound.gameObject.AddComponent<AudioSource>();

        // GameManager's panels, dialogs and notices
        GameObject canvas = Make("canvas");
        gm.diaText = Add<Text>("diamonds", canvas);
        gm.levelupPopup = Make("rank up popup", canvas, false);
        gm.levelupPopup.AddComponent<CanvasGroup>();
        gm.levelupPopupTxt = Add<Text>("rank up", gm.levelupPopup);
        gm.defaultHelp = Make("help", canvas, false);
        gm.firstStory = Make("story", canvas, false);
        gm.firstStory.AddComponent<Image>();
        Add<Text>("story", gm.firstStory);
        gm.startLogo = Make("logo", canvas);
        // The logo starts fully transparent.
        gm.startLogo.AddComponent<CanvasGroup>().alpha = 0;
        Dialog = MakeDialog("dialog", canvas, false);
        Dialog3 = MakeDialog("dialog3", canvas, true);
        // GameManager's dialog fields take the GameObjects, while Commands presses buttons through
        // the Confirmation components kept in Dialog and Dialog3.
        Set(gm, "confirmation", Dialog.gameObject);
        Set(gm, "confirmationThree", Dialog3.gameObject);
        // These notification objects are prefabs built through Engine.NewPrefab. Only the
        // "collected" one carries an item icon.
        Set(gm, "commonNortificationPrefab", Notice("notice", false));
        Set(gm, "searchNortificationPrefab", Notice("collected", true));
        Set(gm, "makeNortificationPrefab", Notice("make notice", false));
        Set(gm, "trophyNortificationPrefab", Notice("trophy", false));
        Set(gm, "nortificationParent", Make("notices", canvas));
        Set(gm, "trophyNortificationParent", Make("trophies", canvas));

        // The adventure: fighters, enemies, walkers and panels
        GameObject field = Make("field", canvas);
        adventure.playersGO = new List<GameObject>();
        adventure.enemiesGO = new List<GameObject>();
        // There are three fighter slots on each side, and each has a CharacterScript that
        // Character.DecreaseHp and IncreaseHp reach through go.
        for (int i = 1; i <= 3; i++) adventure.playersGO.Add(Fighter("fighter" + i, field));
        for (int i = 1; i <= 3; i++) adventure.enemiesGO.Add(Fighter("enemy" + i, field));
        adventure.bgscroller = Add<BGScroller>("bg", canvas);
        adventure.bgQuad = adventure.bgscroller.gameObject;
        adventure.bgQuad.AddComponent<Renderer>();
        adventure.defaultTexture = Resources.Load<Texture>("BG/home");
        // The drop panel starts hidden, and Frame announces it with its text when it appears.
        adventure.battleAcquire = Make("drop", canvas, false);
        Add<Text>("drop", adventure.battleAcquire);
        ItemIcon(Make("icon", adventure.battleAcquire));
        // The result panel starts inactive.
        adventure.placeClear = Add<CanvasGroup>("result", canvas, false);
        Add<Text>("result", adventure.placeClear.gameObject);
        adventure.popupPlaceName = Add<CanvasGroup>("place popup", canvas);
        adventure.popupPlaceName.alpha = 0;
        adventure.placeName = Add<Text>("place name", adventure.popupPlaceName.gameObject);
        adventure.placeChangeFader = Add<Image>("fader", canvas);
        // A fill amount of 0 leaves the fader showing nothing at the start.
        adventure.placeChangeFader.fillAmount = 0;
        adventure.restoreBtn = Add<Button>("restore", canvas);
        Add<Text>("restore", adventure.restoreBtn.gameObject);
        // This listener is the one that Commands' "restore" reaches when Press invokes the
        // button's onClick.
        adventure.restoreBtn.onClick.AddListener(adventure.Restore);
        adventure.restoreParticlePrefab = Engine.NewPrefab("heal effect");
        adventure.walkLengthPanel = Make("walk", canvas);
        Add<Text>("walk", adventure.walkLengthPanel);
        adventure.placeNamePanel = Make("place", canvas);
        Add<Text>("place", adventure.placeNamePanel);
        adventure.bossAppearTxtPanel = Make("boss", canvas, false);
        adventure.bossAppearTxtPanel.AddComponent<CanvasGroup>();
        adventure.playerAnimatorCtrl = Resources.Load<RuntimeAnimatorController>("Animator/player");
        adventure.walkers = new List<GameObject>();
        for (int i = 1; i <= 3; i++) adventure.walkers.Add(Add<Animator>("walker" + i, canvas).gameObject);

        // The battle: skill buttons, popups and effects
        battle.skillBtn = new List<Button>();
        // These three buttons are the ones Frame announces as "ready" and the ones "skill 1" to
        // "skill 3" press.
        for (int i = 1; i <= 3; i++) battle.skillBtn.Add(Add<Button>("skill" + i, canvas));
        battle.damageParent = Make("damages", canvas);
        battle.damagePrefab = TextPrefab("damage");
        battle.critDamagePrefab = TextPrefab("critical");
        battle.swordAttackEffectPrefabs = new List<GameObject> { Engine.NewPrefab("slash") };
        battle.axeAttackEffectPrefabs = new List<GameObject> { Engine.NewPrefab("cleave") };
        battle.etcAttackEffectPrefabs = new List<GameObject> { Engine.NewPrefab("smash") };
        battle.skillPopupPrefab = Engine.NewPrefab("skill popup");
        Add<Text>("skill", battle.skillPopupPrefab);
        battle.criticalParticlePrefab = Engine.NewPrefab("critical effect");
        battle.skillParticlePrefab = Engine.NewPrefab("skill effect");
        battle.shieldPrefab = Engine.NewPrefab("shield");
        battle.shieldEnemyPrefab = Engine.NewPrefab("enemy shield");
        log.logPrefab = TextPrefab("log");
        log.logParent = Make("battle log", canvas);

        // Idle collecting and making
        GameObject condition = Make("condition", canvas);
        time.makeGO = Make("making", condition);
        // ConditionCtrl's making text sits inside TimeManager's making object, so both point into
        // the same branch.
        condition.AddComponent<ConditionCtrl>().makingTxt = Add<Text>("making", time.makeGO);
        // The collect result selector starts hidden and lists ingredient toggles.
        time.houchiCollectResult = Selector("collect result", canvas, "IngredientToggle", "collected item", false);
        time.houchiCollectResult.gameObject.AddComponent<CanvasGroup>();
        time.houchiCollectResult.gameObject.AddComponent<HouchiResultScript>().title = Add<Text>("collect result", time.houchiCollectResult.gameObject);
        GameObject made = Engine.NewPrefab("made");
        made.AddComponent<CanvasGroup>();
        MakedEquipScript madeScript = made.AddComponent<MakedEquipScript>();
        madeScript.equipName = Add<Text>("made", made);
        madeScript.normalBG = Make("normal", made, false);
        madeScript.rareBG = Make("rare", made, false);
        ItemIcon(Make("icon", made));
        time.makedEquipPanelPrefab = made;
        time.makedEquipPanelParent = Make("made items", canvas);

        // The screens
        Inventory = Selector("inventory", canvas, "ItemToggle", "item", true);
        // The favorite field is the "not favorite" child. Commands checks whether its parent,
        // "favorite", is active before toggling.
        Inventory.favorite = Make("not favorite", Make("favorite", Inventory.gameObject));
        Inventory.multiSelectTgl = Add<Toggle>("multi", Inventory.gameObject);
        // Any change of the toggle calls TapMultiselectTgl and ignores the new value, so Commands'
        // "multi" only needs to flip isOn.
        Inventory.multiSelectTgl.onValueChanged.AddListener(on => Inventory.TapMultiselectTgl());
        Inventory.maxEquipNum = Add<Text>("count", Inventory.gameObject);
        // One toggle is built per SortType value, each tagged and holding its sort type.
        foreach (InventorySelector.SortType sortType in Enum.GetValues(typeof(InventorySelector.SortType)))
        {
            GameObject sortToggle = Make("sort " + sortType, Inventory.gameObject);
            sortToggle.tag = "SortToggle";
            sortToggle.AddComponent<Toggle>();
            sortToggle.AddComponent<ItemSortToggle>().sortType = sortType;
        }
        MakeCtrl make = Add<MakeCtrl>("make", canvas);
        make.blueprintList = Add<Text>("blueprints", make.gameObject);
        make.partialInfo = Add<Text>("blueprint", make.gameObject);
        MapCtrl map = Add<MapCtrl>("map", canvas);
        map.placeList = Add<Text>("places", map.gameObject);
        map.placeInfo = Add<Text>("place info", map.gameObject);
        map.nextLevelBar = Add<Image>("next level", map.gameObject);
        Add<FPSDisplay>("fps", canvas);

        gmGO.SetActive(true);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Passing false to SetParent keeps local position, rotation and scale rather than world
        // ones.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // SetActive sets the object's own flag. A child built active under an inactive parent
        // still isn't active in the hierarchy.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Sets a field as the inspector would, private ones included.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // NonPublic is included so [SerializeField] private fields can be set. An unknown field
        // name throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static T Table<T>()
    {
        return JsonMapper.ToObject<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", typeof(T).Name + ".json")));
    }

    static Confirmation MakeDialog(string name, GameObject parent, bool three)
    {
        // Each dialog starts hidden, so PressDialog sees it only once the game shows it.
        GameObject go = Make(name, parent, false);
        go.AddComponent<CanvasGroup>();
        Confirmation c = go.AddComponent<Confirmation>();
        c.description = Add<Text>(name, go);
        c.OK = Add<Button>("OK", go);
        c.NO = Add<Button>("NO", go);
        // Only the three-button dialog gets Speedy. Dialog's Speedy is left unset, which
        // PressDialog relies on.
        if (three) c.Speedy = Add<Button>("Speedy", go);
        return c;
    }

    static GameObject Notice(string name, bool withIcon)
    {
        GameObject prefab = Engine.NewPrefab(name);
        prefab.AddComponent<Text>();
        prefab.AddComponent<Button>();
        prefab.AddComponent<CanvasGroup>();
        if (withIcon) ItemIcon(Make("icon", prefab));
        return prefab;
    }

    static GameObject TextPrefab(string name)
    {
        GameObject prefab = Engine.NewPrefab(name);
        prefab.AddComponent<Text>();
        return prefab;
    }

    /// <summary>
    /// An item icon; its count text stays hidden, as the example lists shown items with their counts.
    /// </summary>
    static ItemSelectToggle ItemIcon(GameObject go)
    {
        ItemSelectToggle icon = go.AddComponent<ItemSelectToggle>();
        icon.image = Add<Image>("image", go);
        icon.ingredientNum = Add<Text>("count", go, false);
        icon.rarity3 = Make("rarity3", go, false);
        icon.rarity4 = Make("rarity4", go, false);
        icon.rarity5 = Make("rarity5", go, false);
        icon.equipCharacter = Add<Image>("owner", go, false).gameObject;
        icon.favrite = Make("favorite", go, false);
        icon.secret = Make("secret", go, false);
        return icon;
    }

    static InventorySelector Selector(string name, GameObject parent, string toggleTag, string descriptionName, bool active)
    {
        InventorySelector selector = Add<InventorySelector>(name, parent, active);
        GameObject toggle = Engine.NewPrefab(toggleTag);
        // The prefab's tag is the same string as its name.
        toggle.tag = toggleTag;
        toggle.AddComponent<Toggle>();
        ItemIcon(toggle);
        selector.itemTogglePrefab = toggle;
        // The items child is where ShownToggles reads the toggles from. Its ToggleGroup is the
        // group that "select" checks.
        selector.itemToggleParent = Make("items", selector.gameObject);
        selector.itemToggleParent.AddComponent<ToggleGroup>();
        selector.description = Add<Text>(descriptionName, selector.gameObject);
        selector.stars = new List<GameObject>();
        // The five star objects start hidden.
        for (int i = 1; i <= 5; i++) selector.stars.Add(Make("star" + i, selector.gameObject, false));
        return selector;
    }

    static GameObject Fighter(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        CharacterScript cs = go.AddComponent<CharacterScript>();
        go.AddComponent<Animator>();
        cs.image = Add<Image>("image", go);
        // The hp bar is nested inside its own frame object.
        cs.hpbar = Add<Image>("hp", Make("hp frame", go));
        cs.enemyNameCG = Add<CanvasGroup>("name", go);
        cs.enemyName = Add<Text>("enemy", cs.enemyNameCG.gameObject);
        cs.levelup = Add<Text>("levelup", go, false);
        return go;
    }
}
