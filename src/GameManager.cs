/*
 * Acts as the central scene component: on Awake it claims a static instance and gathers the
 * manager components on its own GameObject and the database components in its children. On Start
 * it either restores a saved game or seeds a new one with two starting characters, starter
 * ingredients, ten diamonds and freshly generated places and blueprints, then writes a backup.
 * Save copies state out of the managers into a SaveGamedata field by field, and Load maps the same
 * fields back, so a new persisted field needs matching lines in both. Other code reaches it
 * through GameManager.instance for dialogs, DOTween notifications, smith experience, rebirth, ads,
 * purchases and sharing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections;
using UnityEngine.Advertisements;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
  /// <summary>
  /// Screenshot file name; WaitCapture writes it and then shares it from
  /// Application.persistentDataPath joined with this name.
  /// </summary>
  const string captured = "oretata.png";

  [HideInInspector]
  public InventoryManager inventoryManager;
  [HideInInspector]
  public PlayerManager playerManager;
  [HideInInspector]
  public AdventureManager adventureManager;
  [HideInInspector]
  public TimeManager timeManager;
  [HideInInspector]
  public PlaceManager placeManager;
  [HideInInspector]
  public BlueprintManager blueprintManager;
  [HideInInspector]
  public TrophyManager trophyManager;
  [HideInInspector]
  public RebirthManager rebirthManager;

  private IAPManager iapManager;

  [HideInInspector]
  public PlaceDatabase placeDatabase;
  [HideInInspector]
  public BlueprintDatabase blueprintDatabase;
  [HideInInspector]
  public CharacterDatabase characterDatabase;
  [HideInInspector]
  public SkillDatabase skillDatabase;
  [HideInInspector]
  public ItemDatabase itemDatabase;

  public GameObject levelupPopup;
  public Text levelupPopupTxt;
  public GameObject defaultHelp;
  public Text diaText;

  [SerializeField]
  private GameObject confirmation;
  [SerializeField]
  private GameObject confirmationThree;
  [SerializeField]
  private GameObject commonNortificationPrefab;
  [SerializeField]
  private GameObject searchNortificationPrefab;
  [SerializeField]
  private GameObject makeNortificationPrefab;
  [SerializeField]
  private GameObject nortificationParent;
  [SerializeField]
  private GameObject trophyNortificationPrefab;
  [SerializeField]
  private GameObject trophyNortificationParent;

  /// <summary>
  /// Set in Awake, so any component's Start can reach the managers through GameManager.instance.
  /// </summary>
  public static GameManager instance = null;
  /// <summary>
  /// Starts at 1, rises by one for every ten AddSmithExp calls, and DoRebirth puts it back to 1.
  /// </summary>
  [HideInInspector]
  public int smithRank = 1;
  /// <summary>
  /// Stays between 0 and 9, because AddSmithExp resets it to 0 when it reaches 10.
  /// </summary>
  [HideInInspector]
  public int smithExp;
  public GameObject firstStory;
  [HideInInspector]
  public bool canRebirth;
  [HideInInspector]
  public bool reviewed;
  public GameObject startLogo;

  // 広告
  private GoogleMobileAds.Api.InterstitialAd interstitial;

  void Awake()
  {
    //Check if instance already exists
    if (instance == null)
    {
      instance = this;
    }
    else if (instance != this)
    {
      Destroy(gameObject);
    }
    // Managers must sit on the same GameObject as this component, while the databases below are
    // searched in its children as well.
    inventoryManager = GetComponent<InventoryManager>();
    playerManager = GetComponent<PlayerManager>();
    adventureManager = GetComponent<AdventureManager>();
    timeManager = GetComponent<TimeManager>();
    placeManager = GetComponent<PlaceManager>();
    blueprintManager = GetComponent<BlueprintManager>();
    trophyManager = GetComponent<TrophyManager>();
    rebirthManager = GetComponent<RebirthManager>();

    placeDatabase = GetComponentInChildren<PlaceDatabase>();
    blueprintDatabase = GetComponentInChildren<BlueprintDatabase>();
    skillDatabase = GetComponentInChildren<SkillDatabase>();
    itemDatabase = GetComponentInChildren<ItemDatabase>();
    characterDatabase = GetComponentInChildren<CharacterDatabase>();
  }

  void Start()
  {
    Application.targetFrameRate = 30;
    iapManager = new IAPManager();

    RequestBannerAd();
    RequestInterstitial();


    // The full character list is filled before the load or new-game branch, so it exists on both
    // paths.
    playerManager.allPlayers = characterDatabase.GenerateAllPlayers();

    // Finding either the main file or the backup file is enough to treat the game as already
    // started.
    if (File.Exists(GameDataManager.PATH) || File.Exists(GameDataManager.BACKUPPATH))
    {
      Load();
    }
    else
    {
      // The label is written directly here, while Load sets it from the saved diamond count.
      diaText.text = "0";
      FirstStory();
      // AddFirst runs before Save, which writes nothing unless the save data holds at least one
      // pds entry.
      AddFirst();
      inventoryManager.AddDiamond(10);
      placeManager.places = placeDatabase.GenerateAll(null);
      blueprintManager.blueprints = blueprintDatabase.GenerateAll(null);
      timeManager.SetCollect(placeManager.FindById(1));
      // Places the last reward-video time six hours in the past by the UnbiasedTime clock.
      timeManager.lastViewRewardVideoTime = UnbiasedTime.Instance.Now().AddHours(-6);
      SoundManager.instance.InitVolume(1.0f, 1.0f);
      Save(false);
    }

    SoundManager.instance.PlayBGM("001", 0.1f);

    // バックアップを生成
    Save(true);
  }

  public void PurchaseDiamonds(string id)
  {
    // Looks the product up by id in the IAP controller, and offers the purchase only if it exists
    // and is marked available.
    var p = iapManager.controller.products.WithID(id);

    if (p != null && p.availableToPurchase)
    {
      iapManager.controller.InitiatePurchase(p);
    }
    else
    {
      NortificationCommon("アイテムが利用できない状態のため、購入に失敗しました");
    }
  }

  /// <summary>
  /// Builds a single timeline. Each of the three lines types in over 5 s, holds for 3 s and is
  /// cleared. The first two are followed by a 0.1 s gap. The logo then fades in over 5 s and holds
  /// 3 s, and the fill and the logo fade run together for 2 s. That totals 34.2 s before the panel
  /// hides and defaultHelp appears.
  /// </summary>
  void FirstStory()
  {
    firstStory.SetActive(true);
    firstStory.GetComponentInChildren<Text>().text = string.Empty;

    Sequence seq = DOTween.Sequence();

    seq.Append(
       firstStory.GetComponentInChildren<Text>().DOText("ある離島の小さな村に\n仲の良い\n二人がいました。", 5)
    );
    seq.AppendInterval(3);

    seq.AppendCallback(() => firstStory.GetComponentInChildren<Text>().text = string.Empty);
    seq.AppendInterval(0.1f);

    seq.Append(
      firstStory.GetComponentInChildren<Text>().DOText("一人は鍛冶で装備を作り、\n一人はその装備を身につけて、\n魔王を倒す旅にでることを決意しました。", 5)
    );
    seq.AppendInterval(3);

    seq.AppendCallback(() => firstStory.GetComponentInChildren<Text>().text = string.Empty);
    seq.AppendInterval(0.1f);

    seq.Append(
      firstStory.GetComponentInChildren<Text>().DOText("これはそんな二人の冒険の物語。", 5)
    );
    seq.AppendInterval(3);

    seq.AppendCallback(() => firstStory.GetComponentInChildren<Text>().text = string.Empty);


    seq.Append(
      startLogo.GetComponent<CanvasGroup>().DOFade(1, 5)
    );

    seq.AppendInterval(3);
    seq.Append(
      firstStory.GetComponent<Image>().DOFillAmount(0, 2)
    );
    // Join runs the logo fade-out at the same time as the fill tween appended just before it,
    // rather than after it.
    seq.Join(
      startLogo.GetComponent<CanvasGroup>().DOFade(0, 2)
    );

    seq.AppendCallback(() => { firstStory.SetActive(false); instance.defaultHelp.SetActive(true); });
  }

  /// <summary>
  /// The same data is built for both files, and isBackup only chooses which one
  /// GameDataManager.Save writes.
  /// </summary>
  public void Save(bool isBackup = false)
  {
    SaveGamedata data = new SaveGamedata(playerManager.players, inventoryManager.items, placeManager.places, blueprintManager.blueprints, trophyManager);
    data.SetTimeManager(timeManager);
    data.bgm = SoundManager.instance.BGMVolume();
    data.se = SoundManager.instance.SEVolume();
    data.st = (int)inventoryManager.CurrentSortType;
    data.it = (int)inventoryManager.CurrentItemType;
    data.smr = smithRank;
    data.sme = smithExp;
    data.dm = inventoryManager.diamond;
    data.enh = inventoryManager.enhanceStoneNum;
    data.rsp = rebirthManager.remainSkillPoint;
    data.milv = rebirthManager.lessSearchTimeLvl;
    data.ltlv = rebirthManager.lessMakeTimeLvl;
    data.qulv = rebirthManager.qualityUpLvl;
    data.eulv = rebirthManager.expUpLvl;
    // Booleans are stored as 1 or 0, and Load treats only 1 as true.
    data.canrebirth = canRebirth ? 1 : 0;
    data.reviewed = reviewed ? 1 : 0;

    // With no pds entries the call returns without writing anything, so an existing file is left
    // as it is.
    if (data.pds.Count >= 1)
    {
      if (isBackup)
        GameDataManager.Save(data, true);
      else
        GameDataManager.Save(data, false);
    }
  }

  /// <summary>
  /// The steps follow dependencies. Trophies are initialised from the data first. Players and items
  /// are rebuilt before data.Equip links them. Places are generated from the saved list before the
  /// collect place is found by its saved id. Blueprints exist before the make queue is rebuilt from
  /// blueprint ids.
  /// </summary>
  public void Load()
  {
    string raw = GameDataManager.Read();
    SaveGamedata data = GameDataManager.ToObject<SaveGamedata>(raw);
    trophyManager.Init(data.ts);
    playerManager.players = data.GeneratePlayers();
    inventoryManager.items = data.GenerateItems();
    data.Equip();
    placeManager.places = placeDatabase.GenerateAll(data.pls);
    blueprintManager.blueprints = blueprintDatabase.GenerateAll(data.bps);
    timeManager.SetCollect(placeManager.FindById(data.tms.pid));
    timeManager.lastCollectedTime = data.tms.lct;
    timeManager.makeCompleteTime = data.tms.mct;
    timeManager.createItemList = blueprintManager.FindFromIDs(data.tms.bids);
    timeManager.lastViewRewardVideoTime = data.tms.rewardVideo;
    // Sort type and item kind were saved as ints and are cast back to their enums here.
    inventoryManager.CurrentSortType = (InventorySelector.SortType)data.st;
    inventoryManager.CurrentItemType = (Item.Kind)data.it;
    smithRank = data.smr;
    smithExp = data.sme;
    inventoryManager.enhanceStoneNum = data.enh;
    inventoryManager.diamond = data.dm;
    // The diamond label is set at once, with no CountTo animation.
    diaText.text = data.dm.ToString();
    rebirthManager.remainSkillPoint = data.rsp;
    rebirthManager.lessSearchTimeLvl = data.milv;
    rebirthManager.lessMakeTimeLvl = data.ltlv;
    rebirthManager.qualityUpLvl = data.qulv;
    rebirthManager.expUpLvl = data.eulv;
    canRebirth = (data.canrebirth == 1) ? true : false;
    reviewed = (data.reviewed == 1) ? true : false;
    SoundManager.instance.InitVolume(data.bgm, data.se);
  }

  /// <summary>
  /// Rebirth is refused while an adventure is running. Otherwise it clears players, items, enhance
  /// stones, the make queue, places, blueprints and smith progress, and keeps diamonds, trophies
  /// and rebirth levels. It grants two skill points, so 3 remaining become 5, then saves.
  /// </summary>
  public void DoRebirth()
  {
    if (adventureManager.started)
    {
      NortificationCommon("戦闘中は転生できません");
      return;
    }

    playerManager.players = new List<Player>();
    inventoryManager.items = new List<Item>();
    inventoryManager.enhanceStoneNum = 0;

    // AddFirst runs after the lists are replaced, so the party and ingredients match a new game's.
    AddFirst();

    timeManager.createItemList = new LinkedList<Blueprint>();
    placeManager.places = placeDatabase.GenerateAll(null);
    timeManager.SetCollect(placeManager.FindById(1));
    blueprintManager.blueprints = blueprintDatabase.GenerateAll(null);
    smithRank = 1;
    smithExp = 0;
    canRebirth = false;
    rebirthManager.remainSkillPoint += 2;
    Save();

    // Open make and map screens are flagged to reload, and the map is pointed at place 1 with all
    // places hidden.
    if (MakeCtrl.instance != null)
    {
      MakeCtrl.instance.isReload = true;
    }
    if (MapCtrl.instance != null)
    {
      MapCtrl.instance.selectedPlace = instance.placeManager.FindById(1);
      MapCtrl.instance.hideAllPlaces = true;
      MapCtrl.instance.ReloadPlaceInfo();
    }
  }

  /// <summary>
  /// Adds character 100 at Position -1 and character 1 at Position 1. It then makes 100 AddItem
  /// calls: 30 each for ingredients 1 and 2, and 20 each for ingredients 3 and 4.
  /// </summary>
  public void AddFirst()
  {
    Player oretata = characterDatabase.GeneratePlayerById(100);
    Player tataou = characterDatabase.GeneratePlayerById(1);
    tataou.Position = 1;
    oretata.Position = -1;

    playerManager.AddPlayer(oretata);
    playerManager.AddPlayer(tataou);

    for (int i = 0; i < 30; i++)
    {
      inventoryManager.AddItem(itemDatabase.GenerateIngredientById(1));
      inventoryManager.AddItem(itemDatabase.GenerateIngredientById(2));
    }

    for (int i = 0; i < 20; i++)
    {
      inventoryManager.AddItem(itemDatabase.GenerateIngredientById(3));
      inventoryManager.AddItem(itemDatabase.GenerateIngredientById(4));
    }
  }

  /// <summary>
  /// The banner is created at the top of the screen and loaded at once, and the view is kept only
  /// in a local variable.
  /// </summary>
  private void RequestBannerAd()
  {
    string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID";
    GoogleMobileAds.Api.BannerView bannerView = new GoogleMobileAds.Api.BannerView(adUnitId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top);
    GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
    bannerView.LoadAd(request);
  }

  /// <summary>
  /// The interstitial is kept in a field, so ShowInterstitial can check and show the ad loaded
  /// here.
  /// </summary>
  private void RequestInterstitial()
  {
    string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";
    interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
    GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
    interstitial.LoadAd(request);
  }

  /// <summary>
  /// If the ad has not finished loading, nothing is shown and no new request is made.
  /// </summary>
  public void ShowInterstitial()
  {
    if (interstitial.IsLoaded())
    {
      interstitial.Show();
    }
  }

  /// <summary>
  /// Reuses one dialog object and fades it in from alpha 0 over 0.5 s. Old listeners are cleared,
  /// and each button gets a handler that only closes the dialog and plays the button sound. Callers
  /// add their own actions to the returned object, and the next call clears those actions again.
  /// </summary>
  public Confirmation Confirmation(string content)
  {
    confirmation.SetActive(true);
    confirmation.GetComponent<CanvasGroup>().alpha = 0f;
    confirmation.GetComponent<CanvasGroup>().DOFade(1f, 0.5f);

    Confirmation confirm = confirmation.GetComponent<Confirmation>();
    confirm.description.text = content;

    confirm.OK.onClick.RemoveAllListeners();
    confirm.OK.onClick.AddListener(() =>
    {
      confirm.gameObject.SetActive(false);
      SoundManager.instance.PlayButtonSE();
    });
    confirm.NO.onClick.RemoveAllListeners();
    confirm.NO.onClick.AddListener(() =>
    {
      confirm.gameObject.SetActive(false);
      SoundManager.instance.PlayButtonSE();
    });

    return confirm;
  }

  /// <summary>
  /// Works like Confirmation on a separate three-button dialog, adding a Speedy button that also
  /// closes it.
  /// </summary>
  public Confirmation ConfirmationThree(string content)
  {
    confirmationThree.SetActive(true);
    confirmationThree.GetComponent<CanvasGroup>().alpha = 0f;
    confirmationThree.GetComponent<CanvasGroup>().DOFade(1f, 0.5f);

    Confirmation confirm = confirmationThree.GetComponent<Confirmation>();
    confirm.description.text = content;

    confirm.OK.onClick.RemoveAllListeners();
    confirm.OK.onClick.AddListener(() =>
    {
      confirm.gameObject.SetActive(false);
      SoundManager.instance.PlayButtonSE();
    });
    confirm.Speedy.onClick.RemoveAllListeners();
    confirm.Speedy.onClick.AddListener(() =>
    {
      confirm.gameObject.SetActive(false);
      SoundManager.instance.PlayButtonSE();
    });
    confirm.NO.onClick.RemoveAllListeners();
    confirm.NO.onClick.AddListener(() =>
    {
      confirm.gameObject.SetActive(false);
      SoundManager.instance.PlayButtonSE();
    });

    return confirm;
  }

  /// <summary>
  /// Each call creates its own object, so several notifications can be on screen at once. Parenting
  /// with worldPositionStays false keeps the prefab's local layout. The object slides to x 160 in 2
  /// s, waits 3 s and slides to 360 in 1 s before it is destroyed, about 6 s in all.
  /// </summary>
  public void NortificationCommon(string content)
  {
    GameObject nortificationGO = Instantiate(commonNortificationPrefab);
    nortificationGO.GetComponentInChildren<Text>().text = content;
    nortificationGO.transform.SetParent(nortificationParent.transform, false);

    Sequence seq = DOTween.Sequence();

    seq.Append(
       nortificationGO.transform.DOLocalMoveX(160f, 2f, false)
    );
    seq.AppendInterval(3);
    seq.Append(
       nortificationGO.transform.DOLocalMoveX(360f, 1f, false)
    );
    seq.AppendCallback(() => { Destroy(nortificationGO); });
  }

  public void NortificationSearch(string content, Ingredient ing)
  {
    GameObject nortificationGO = Instantiate(searchNortificationPrefab);
    nortificationGO.GetComponentInChildren<Text>().text = content;
    // Shows the found ingredient in the toggle next to the message text.
    nortificationGO.GetComponentInChildren<ItemSelectToggle>().Initialize(ing);
    nortificationGO.transform.SetParent(nortificationParent.transform, false);

    // A click only fades the object out, and it is still destroyed when the sequence ends.
    nortificationGO.GetComponent<Button>().onClick.AddListener(() =>
    {
      nortificationGO.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
    });

    Sequence seq = DOTween.Sequence();

    // Moves the opposite way to the common notification, in to x -200 and then out to -315.
    seq.Append(
       nortificationGO.transform.DOLocalMoveX(-200f, 2f, false)
    );
    seq.AppendInterval(3);
    seq.Append(
       nortificationGO.transform.DOLocalMoveX(-315f, 1f, false)
    );
    seq.AppendCallback(() => { Destroy(nortificationGO); });
  }

  public void NortificationMake(string content)
  {
    GameObject nortificationGO = Instantiate(makeNortificationPrefab);
    nortificationGO.GetComponentInChildren<Text>().text = content;
    nortificationGO.transform.SetParent(nortificationParent.transform, false);

    nortificationGO.GetComponent<Button>().onClick.AddListener(() =>
    {
      nortificationGO.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
    });


    Sequence seq = DOTween.Sequence();

    // Slides in to x -163 and out to -315, on the same 2 s, 3 s and 1 s timing as the search
    // notification.
    seq.Append(
       nortificationGO.transform.DOLocalMoveX(-163f, 2f, false)
    );
    seq.AppendInterval(3);
    seq.Append(
       nortificationGO.transform.DOLocalMoveX(-315f, 1f, false)
    );
    seq.AppendCallback(() => { Destroy(nortificationGO); });
  }

  /// <summary>
  /// Uses its own parent and fades instead of sliding: 0.5 s in, 3 s held, 1 s out, then destroyed.
  /// </summary>
  public void NortificationTrophy(string content)
  {
    GameObject nortificationGO = Instantiate(trophyNortificationPrefab);
    nortificationGO.GetComponentInChildren<Text>().text = content;
    nortificationGO.transform.SetParent(trophyNortificationParent.transform, false);

    nortificationGO.GetComponent<Button>().onClick.AddListener(() =>
    {
      nortificationGO.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
    });

    CanvasGroup c = nortificationGO.GetComponent<CanvasGroup>();

    c.alpha = 0;

    Sequence seq = DOTween.Sequence();

    seq.Append(
      c.DOFade(1, 0.5f)
    );
    seq.AppendInterval(3);
    seq.Append(
      c.DOFade(0, 1f)
    );
    seq.AppendCallback(() => { Destroy(nortificationGO); });
  }

  /// <summary>
  /// Each call adds one experience point, and the tenth raises the rank: at smithExp 9 and rank 3,
  /// one call leaves 0 and rank 4. The popup appears only when the new rank unlocks blueprints, and
  /// lists each product name on its own line.
  /// </summary>
  public void AddSmithExp()
  {
    smithExp++;
    if (smithExp == 10)
    {
      smithExp = 0;
      smithRank++;

      IEnumerable<Blueprint> bps = blueprintManager.FindNewBlueprintsFromRank(smithRank);
      if (bps.Count() > 0)
      {
        levelupPopup.SetActive(true);
        levelupPopup.GetComponent<CanvasGroup>().alpha = 0;
        levelupPopup.GetComponent<CanvasGroup>().DOFade(1, 0.5f);

        levelupPopupTxt.text = string.Empty;
        // The flag writes the header once, before the first name, so an empty result never gets a
        // header.
        bool first = true;
        foreach (Blueprint bp in bps)
        {
          if (first)
          {
            first = false;
            levelupPopupTxt.text = "製作可能:";
          }
          levelupPopupTxt.text += "\n" + bp.makeProduct.Name;
        }

        if (MakeCtrl.instance != null)
        {
          MakeCtrl.instance.isReload = true;
        }
      }

    }

  }

  public void ShowRewardedAd()
  {
    // Uses the Unity Ads placement named rewardedVideo, and shows a notice when it is not ready.
    if (Advertisement.IsReady("rewardedVideo"))
    {
      var options = new ShowOptions { resultCallback = HandleShowResult };
      Advertisement.Show("rewardedVideo", options);
    }
    else
    {
      instance.NortificationCommon("動画広告が準備できていないか、在庫がありません。時間を置いて再度お試しください");
    }
  }

  /// <summary>
  /// Only a finished view pays. It adds 10 diamonds, records the view time and saves the game.
  /// Skipped and failed results change nothing.
  /// </summary>
  private void HandleShowResult(ShowResult result)
  {
    if (result == ShowResult.Finished)
    {
      inventoryManager.AddDiamond(10);
      NortificationCommon("10ダイヤを入手");
      instance.timeManager.lastViewRewardVideoTime = UnbiasedTime.Instance.Now();
      instance.Save(false);
    }
    else if (result == ShowResult.Skipped)
    {
    }
    else if (result == ShowResult.Failed)
    {
    }
  }

  public void TapShare()
  {
    SoundManager.instance.PlayButtonSE();
    StartCoroutine(WaitCapture());
  }

  /// <summary>
  /// Waits one second after requesting the capture, so the file is written before the share reads
  /// it.
  /// </summary>
  IEnumerator WaitCapture()
  {
    //スクリーンショットを取る
    Application.CaptureScreenshot(captured);
    //1秒間待って画像が完成するのを待つ
    yield return new WaitForSeconds(1);
    SocialConnector.Share("", "#俺が叩いてお前が叫ぶ", Application.persistentDataPath + "/" + captured);
  }

  /// <summary>
  /// Holds the running count animation so displayDiamond can stop it before starting another.
  /// </summary>
  private IEnumerator currentCountToCoroutine;
  /// <summary>
  /// Sets the label each frame to the truncated lerp at timer/duration, then ends on the exact
  /// target. With 10 to 20 over 2 s, at 1 s the progress is 0.5 and the label shows 15.
  /// </summary>
  public IEnumerator CountTo(Text text, int current, int target, float duration = 0.5f)
  {
    int start = current;
    for (float timer = 0; timer < duration; timer += Time.deltaTime)
    {
      float progress = timer / duration;
      current = (int)Mathf.Lerp(start, target, progress);
      text.text = current.ToString();
      yield return null;
    }
    text.text = target.ToString();
  }

  /// <summary>
  /// Counts from the current diamond field to that value plus or minus num over 2 s. With 50 and
  /// num 10 it adds up to 60. The previous animation is stopped first, so two coroutines never
  /// write diaText at once.
  /// </summary>
  public void displayDiamond(int num, bool isAdd = true)
  {
    if (currentCountToCoroutine != null)
    {
      StopCoroutine(currentCountToCoroutine);
    }
    if (isAdd)
    {
      currentCountToCoroutine = CountTo(diaText, inventoryManager.diamond, inventoryManager.diamond + num, 2f);
    }
    else
    {
      currentCountToCoroutine = CountTo(diaText, inventoryManager.diamond, inventoryManager.diamond - num, 2f);
    }
    StartCoroutine(currentCountToCoroutine);
  }
}
