/*
 * Runs the adventure loop. StartAdventure fades in the place and party and starts walking. Update
 * then turns the SEARCH state into a timed random encounter roll, and turns the distance timer
 * reaching the place length into a boss encounter. Both hand generated enemies to BattleManager.
 * WinBattle, LoseBattle, WinBoss and Retire lead back to ReturnHome, which fades to the home
 * background and clears started only after the fade. While no adventure is running, decorative
 * walkers loop across the screen and trigger background changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The `started` flag gates most of the logic: Update only runs the state machine while it is set,
/// and StartAdventure refuses to run again until ReturnHomeFade clears it.
/// </summary>
public class AdventureManager : MonoBehaviour
{
	[HideInInspector]
	public AdventureManager.AdventureStates currentState;
	private const float BG_SPEED = -0.1f;
	private const float CHANGE_BG_SEC = 10f;
	[HideInInspector]
	public BattleManager battleManager;
	public List<GameObject> playersGO;
	public List<GameObject> enemiesGO;
	public BGScroller bgscroller;
	public GameObject bgQuad;
	public Texture defaultTexture;
	public GameObject battleAcquire;
	public CanvasGroup placeClear;
	public Text placeName;
	[HideInInspector]
	public bool started;
	private Place place;
	private int difficulty;
	/// <summary>
	/// Seconds walked in the current place, counted only while isMove is set. It is also compared
	/// against place.Length to trigger the boss.
	/// </summary>
	private float timer;
	private bool isMove;
	private bool bossEncount;
	public Image placeChangeFader;
	public CanvasGroup popupPlaceName;
	public Button restoreBtn;
	/// <summary>
	/// Heals left in this adventure. StartMove resets it to 5.
	/// </summary>
	private int restoreNum;
	public GameObject restoreParticlePrefab;
	public GameObject walkLengthPanel;
	public GameObject placeNamePanel;
	public GameObject bossAppearTxtPanel;
	private Sequence bossAppearSeq;
	public RuntimeAnimatorController playerAnimatorCtrl;
	private List<Ingredient> acquirebleIngredients;
	/// <summary>
	/// Frame counter used to throttle the walk-length text refresh.
	/// </summary>
	private int counter;
	public List<GameObject> walkers;
	/// <summary>
	/// Set by the walkers' loop callback and consumed by Update only while no adventure is started.
	/// </summary>
	private bool changeBG;
	/// <summary>
	/// Chance handed to ProbabilityCalculator.Judge. It rises by 0.1 after each failed roll and
	/// resets to 0.1 on an encounter, so after three misses the next roll uses 0.4.
	/// </summary>
	private double encountRate = 0.1;
	
	/// <summary>
	/// Hides every party and enemy slot and the adventure UI, then starts the idle home scene with
	/// a random background and walkers.
	/// </summary>
	private void Start()
	{
		this.currentState = AdventureManager.AdventureStates.WAIT;
		this.battleManager = base.GetComponent<BattleManager>();
		this.playersGO.ForEach(delegate(GameObject go)
		{
			go.SetActive(false);
		});
		this.enemiesGO.ForEach(delegate(GameObject go)
		{
			go.SetActive(false);
		});
		this.restoreBtn.gameObject.SetActive(false);
		this.placeNamePanel.SetActive(false);
		this.RandomBG();
		this.RandomWalk();
	}

	private void Update()
	{
		if (this.started)
		{
			AdventureManager.AdventureStates adventureStates = this.currentState;
			// WAIT is a parking state. SEARCH and ENCOUNTED each switch back to WAIT first, so
			// their work runs once instead of every frame.
			if (adventureStates != AdventureManager.AdventureStates.WAIT)
			{
				if (adventureStates != AdventureManager.AdventureStates.SEARCH)
				{
					if (adventureStates == AdventureManager.AdventureStates.ENCOUNTED)
					{
						this.currentState = AdventureManager.AdventureStates.WAIT;
						if (this.started)
						{
							// Halts walking and scrolling so the timer stops while the battle
							// runs.
							this.Stop();
							if (this.restoreNum >= 1)
							{
								this.restoreBtn.gameObject.SetActive(true);
							}
							if (this.bossEncount)
							{
								this.bossAppearTxtPanel.GetComponent<CanvasGroup>().alpha = 0f;
								this.bossAppearTxtPanel.SetActive(true);
								SoundManager.instance.PlayWarningSE();
								// The sequence is kept in bossAppearSeq so Retire can kill it
								// before its callback starts the battle. Timeline: 2s fade in, 2s
								// hold, 0.5s fade out, then the battle starts.
								Sequence s = this.bossAppearSeq = DOTween.Sequence();
								s.Append(this.bossAppearTxtPanel.GetComponent<CanvasGroup>().DOFade(1f, 2f));
								s.AppendInterval(2f);
								s.Append(this.bossAppearTxtPanel.GetComponent<CanvasGroup>().DOFade(0f, 0.5f));
								s.AppendCallback(delegate
								{
									this.bossAppearTxtPanel.SetActive(false);
									this.battleManager.Init(this.GenerateEnemy(this.difficulty, this.bossEncount));
								});
							}
							else
							{
								this.battleManager.Init(this.GenerateEnemy(this.difficulty, this.bossEncount));
							}
						}
					}
				}
				else
				{
					this.currentState = AdventureManager.AdventureStates.WAIT;
					if (this.started)
					{
						// WaitEncount later sets the state back to SEARCH or ENCOUNTED, which
						// makes this branch run again on a later frame.
						base.StartCoroutine(this.WaitEncount());
					}
				}
			}
			if (this.isMove)
			{
				this.timer += Time.deltaTime;
			}
			// When the walked time reaches the place length, the boss is forced. Resetting the
			// timer to 0 makes this fire once and also hides the walk-length panel below.
			if (this.timer >= this.place.Length)
			{
				this.timer = 0f;
				this.bossEncount = true;
				this.currentState = AdventureManager.AdventureStates.ENCOUNTED;
			}
			// Integer division makes this true once counter reaches 30, so the text refreshes
			// roughly every 30 frames instead of every frame.
			if (this.counter / 30 >= 1)
			{
				this.walkLengthPanel.GetComponentInChildren<Text>().text = ((int)this.timer).ToString() + "/" + this.place.Length;
				this.counter = 0;
			}
			this.counter++;
		}
		else if (this.changeBG)
		{
			this.changeBG = false;
			this.RandomBG();
		}
		// An exact zero only occurs before walking starts or after the boss reset, so the panel
		// shows only while distance is being counted.
		if (this.timer == 0f)
		{
			this.walkLengthPanel.SetActive(false);
		}
		else
		{
			this.walkLengthPanel.SetActive(true);
		}
	}

	private void RandomBG()
	{
		List<string> imagePath = new List<string>
		{
			"forest",
			"soto",
			"volcano",
			"snow",
			"ruin",
			"castle"
		};
		this.ChangeBG("BG/" + imagePath.Random<string>());
	}

	/// <summary>
	/// Resets the per-adventure state and defers the visible setup to the StartMove coroutine. If
	/// an adventure is already running, it only shows a notification.
	/// </summary>
	public void StartAdventure(Place p, int difficultyValue = 1)
	{
		if (!this.started)
		{
			SoundManager.instance.PlayBGM(p.BGM, 0.1f);
			this.started = true;
			this.bossEncount = false;
			this.isMove = false;
			this.timer = 0f;
			this.place = p;
			this.difficulty = difficultyValue;
			base.StartCoroutine(this.StartMove(p));
		}
		else
		{
			GameManager.instance.NortificationCommon("冒険中は操作できません。");
		}
	}

	/// <summary>
	/// Heals every living party member to full and plays a particle that is destroyed after 2
	/// seconds. The count is not checked here: the button is hidden once it reaches zero, and it is
	/// shown on encounters only while at least one heal remains.
	/// </summary>
	public void Restore()
	{
		SoundManager.instance.PlayHealSE();
		this.restoreNum--;
		this.restoreBtn.GetComponentInChildren<Text>().text = "回復" + this.restoreNum;
		foreach (Player item in from p in GameManager.instance.playerManager.Party()
		where p.IsAlive
		select p)
		{
			item.CurrentHP = item.TotalHP;
			item.go.GetComponent<CharacterScript>().SetHPbarLength(item.CurrentHP, item.TotalHP);
			GameObject particle = UnityEngine.Object.Instantiate<GameObject>(this.restoreParticlePrefab);
			particle.transform.SetParent(item.go.transform, false);
			base.StartCoroutine(Enhancer.DelayMethod(this, 2f, delegate
			{
				UnityEngine.Object.Destroy(particle);
			}));
		}
		if (this.restoreNum <= 0)
		{
			this.restoreBtn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Timeline: hide walkers, then fade in the place name and cover the screen over 1s. After 3s,
	/// set up the party, uncover the screen, start moving and swap the background. After 1s more,
	/// fade the name out and show the panels with 5 heals. A difficulty of 2 or 3 adds a coloured
	/// suffix to the name; any other value adds none.
	/// </summary>
	private IEnumerator StartMove(Place p)
	{
		this.StopWalkPlayers();
		string difficultyType = string.Empty;
		if (this.difficulty == 2)
		{
			difficultyType = " <color=yellow>ハード</color>";
		}
		else if (this.difficulty == 3)
		{
			difficultyType = " <color=red>ヘル</color>";
		}
		this.placeName.text = p.Name + difficultyType;
		this.popupPlaceName.DOFade(1f, 3f);
		this.placeChangeFader.DOFillAmount(1f, 1f);
		yield return new WaitForSeconds(3f);
		this.InitPlayers();
		this.placeChangeFader.DOFillAmount(0f, 1f);
		this.Move();
		this.ChangeBG("BG/" + p.Image);
		yield return new WaitForSeconds(1f);
		this.popupPlaceName.DOFade(0f, 2f);
		this.placeNamePanel.GetComponentInChildren<Text>().text = this.place.Name + difficultyType;
		this.placeNamePanel.gameObject.SetActive(true);
		this.restoreBtn.gameObject.SetActive(true);
		this.restoreNum = 5;
		this.restoreBtn.GetComponentInChildren<Text>().text = "回復" + this.restoreNum;
		yield break;
	}

	/// <summary>
	/// Loads the texture from Resources and assigns it to the quad material.
	/// </summary>
	public void ChangeBG(string texturePath)
	{
		Texture bgTexture = Resources.Load<Texture>(texturePath);
		this.bgQuad.GetComponent<Renderer>().material.mainTexture = bgTexture;
	}

	private void InitPlayers()
	{
		// Each player's slot is playersGO[Position - 1], so Position is 1-based and must not
		// exceed the slot count. For example, Position 1 uses the first slot.
		foreach (Player player in GameManager.instance.playerManager.Party())
		{
			player.go = this.playersGO[player.Position - 1];
			player.go.SetActive(true);
			player.CurrentHP = player.TotalHP;
			player.morale = 0;
			player.enableSkill = false;
			CharacterScript cs = player.go.GetComponent<CharacterScript>();
			cs.image.sprite = player.GetSprite;
			cs.SetHPbarLength(1, 1);
			// Kills any leftover scale tween on this image before starting a new looping one, so
			// tweens do not stack across adventures.
			DOTween.Kill(cs.image.transform, false);
			cs.image.transform.DOScaleY(80f, 3f).SetLoops(-1, LoopType.Yoyo);
			// Swaps the walk clip in the shared controller's "hero" slot for this player's own
			// clip.
			AnimatorOverrideController aoc = new AnimatorOverrideController();
			aoc.runtimeAnimatorController = this.playerAnimatorCtrl;
			aoc["hero"] = player.GetWalkAnimationClip;
			player.go.GetComponent<Animator>().runtimeAnimatorController = aoc;
			Color c = cs.image.color;
			c.a = 0f;
			cs.image.color = c;
			cs.image.DOFade(1f, 3f);
		}
	}

	/// <summary>
	/// A boss fight yields one enemy. A normal fight yields three ids drawn independently from the
	/// difficulty's list, so repeats can occur. Enemies fill enemiesGO in order, which therefore
	/// needs at least as many slots as enemies.
	/// </summary>
	private List<Enemy> GenerateEnemy(int difficulty = 1, bool isBoss = false)
	{
		List<Enemy> list = new List<Enemy>();
		if (isBoss)
		{
			list.Add(GameManager.instance.characterDatabase.GenerateEnemyById(this.place.GetBossIdByDifficulty(difficulty)));
		}
		else
		{
			for (int i = 0; i < 3; i++)
			{
				list.Add(GameManager.instance.characterDatabase.GenerateEnemyById(this.place.GetEnemyIDsByDifficulty(difficulty).Random<int>()));
			}
		}
		int index = 0;
		foreach (Enemy enemy in list)
		{
			enemy.go = this.enemiesGO[index];
			enemy.go.SetActive(true);
			enemy.CurrentHP = enemy.TotalHP;
			CharacterScript cs = enemy.go.GetComponent<CharacterScript>();
			DOTween.Kill(cs.image.transform, false);
			cs.image.sprite = enemy.GetSprite;
			cs.image.transform.localScale = new Vector3(enemy.ScaleX, enemy.ScaleY);
			cs.hpbar.transform.parent.gameObject.transform.localScale = new Vector3(enemy.HPbarScaleX, 1f);
			cs.SetHPbarLength(1, 1);
			// The enemy image fades in over 2s, and its name label fades out after a further 0.5s.
			cs.image.transform.DOShakeScale(3f, 10f, 0, 90f).SetLoops(-1, LoopType.Yoyo);
			cs.enemyNameCG.alpha = 1f;
			cs.enemyName.text = enemy.Name;
			Color c = cs.image.color;
			c.a = 0f;
			cs.image.color = c;
			Sequence seq = DOTween.Sequence();
			seq.Append(cs.image.DOFade(1f, 2f));
			seq.AppendInterval(0.5f);
			seq.Append(cs.enemyNameCG.DOFade(0f, 1f));
			index++;
		}
		return list;
	}

	/// <summary>
	/// Entering SEARCH is what makes Update begin the encounter rolls.
	/// </summary>
	public void Move()
	{
		this.currentState = AdventureManager.AdventureStates.SEARCH;
		this.isMove = true;
		this.MovePlayers(true);
		this.MoveBG(BG_SPEED);
	}

	public void Stop()
	{
		this.isMove = false;
		this.MovePlayers(false);
		this.MoveBG(0f);
	}

	private void MovePlayers(bool move = true)
	{
		string act;
		if (move)
		{
			act = "Walk";
		}
		else
		{
			act = "Idle";
		}
		GameManager.instance.playerManager.Party().ForEach(delegate(Player p)
		{
			p.go.GetComponent<Animator>().SetTrigger(act);
		});
	}

	private void MoveBG(float speed = 0f)
	{
		this.bgscroller.speed = speed;
	}

	/// <summary>
	/// The integer overload of Random.Range excludes its upper bound, so this always waits 2
	/// seconds. If the boss was triggered meanwhile, the state is left as set by Update.
	/// </summary>
	private IEnumerator WaitEncount()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(2, 3));
		if (!this.bossEncount)
		{
			if (ProbabilityCalculator.Judge(encountRate))
			{
				this.currentState = AdventureManager.AdventureStates.ENCOUNTED;
				encountRate = 0.1;
			}
			else
			{
				this.currentState = AdventureManager.AdventureStates.SEARCH;
				encountRate += 0.1;
			}
		}
		yield break;
	}

	/// <summary>
	/// Picks an ingredient of the rarity rolled for this difficulty from those collectable at the
	/// current level. If none has that rarity, it falls back to Poor ones. The item is added, shown
	/// in a popup that grows and jumps over 2s and hides 2s later, and the game is saved. After a
	/// boss the place is cleared; otherwise walking resumes 0.5s later.
	/// </summary>
	public void WinBattle(int exp)
	{
		int rarity = ProbabilityCalculator.AdventureRarityByDifficulty(this.difficulty);
		List<Ingredient> list = GameManager.instance.timeManager.SearchCollectableIngredientsByCurrentLevel(this.place);
		IEnumerable<Ingredient> enumerable = from ing in list
		where (int)ing.rarity == rarity
		select ing;
		if (enumerable.Count<Ingredient>() == 0)
		{
			enumerable = from ing in list
			where ing.rarity == Item.Rarity.Poor
			select ing;
		}
		Ingredient ingredient = enumerable.Random<Ingredient>();
		GameManager.instance.inventoryManager.AddItem(ingredient);
		this.battleAcquire.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		this.battleAcquire.GetComponentInChildren<Text>().text = ingredient.NameWithColor;
		this.battleAcquire.GetComponentInChildren<ItemSelectToggle>().ResetBG();
		this.battleAcquire.GetComponentInChildren<ItemSelectToggle>().Initialize(ingredient);
		this.battleAcquire.SetActive(true);
		Sequence seq = DOTween.Sequence();
		seq.Append(this.battleAcquire.transform.DOScale(new Vector3(1f, 1f, 1f), 2f));
		seq.Join(this.battleAcquire.transform.DOLocalJump(new Vector3(-80f, -40f, 0f), 0.01f, 2, 2f, false));
		seq.AppendInterval(2f);
		seq.AppendCallback(delegate
		{
			this.battleAcquire.SetActive(false);
		});
		if (this.bossEncount)
		{
			this.WinBoss();
		}
		else
		{
			base.StartCoroutine(Enhancer.DelayMethod(this, 0.5f, new Action(this.Move)));
		}
		GameManager.instance.Save(false);
	}

	public void LoseBattle()
	{
		this.ShowPlaceEndWord("Lose");
		GameManager.instance.ShowInterstitial();
		this.ReturnHome();
	}

	/// <summary>
	/// Place experience depends on difficulty: 3 on difficulty 2, and 10 plus a first-clear trophy
	/// and the review prompt on difficulty 3. Any other difficulty gives 1, and place 8 then also
	/// unlocks rebirth once.
	/// </summary>
	public void WinBoss()
	{
		if (this.difficulty == 2)
		{
			this.place.AddExp(3, true);
			this.battleManager.log.Push(this.place.Name + "の経験値を3獲得");
		}
		else if (this.difficulty == 3)
		{
			this.place.AddExp(10, true);
			this.battleManager.log.Push(this.place.Name + "の経験値を10獲得");
			GameManager.instance.trophyManager.AddFirstClear(this.place.ID, this.place.Name);
			this.OpenReviewAndroid();
		}
		else
		{
			this.place.AddExp(1, true);
			this.battleManager.log.Push(this.place.Name + "の経験値を1獲得");
			if (this.place.ID == 8 && !GameManager.instance.canRebirth)
			{
				GameManager.instance.canRebirth = true;
				GameManager.instance.NortificationCommon("転生可能になりました。");
			}
		}
		// For places that are not collectable, the first adventure-only ingredient in the place's
		// table is given as a single item.
		if (!this.place.canCollect)
		{
			Ingredient ingredient = (from kvp in this.place.ingredientAndAppearRank
			select kvp.Key).FirstOrDefault((Ingredient ing) => ing.adventureOnly == true);
			if (ingredient != null)
			{
				GameManager.instance.NortificationCommon(ingredient.Name + "を入手");
				ingredient.Num = 1;
				GameManager.instance.inventoryManager.AddItem(ingredient);
			}
		}
		foreach (Player player in GameManager.instance.playerManager.Party())
		{
			Sequence s = DOTween.Sequence();
			s.Append(player.go.GetComponent<CharacterScript>().image.DOFade(0f, 1f));
			s.AppendCallback(delegate
			{
				player.go.SetActive(false);
			});
		}
		this.ShowPlaceEndWord("Clear!");
		this.ReturnHome();
	}

	/// <summary>
	/// Runs only for place 3 and only once, since `reviewed` is set before the dialog appears.
	/// Confirming leads to a second dialog; accepting that opens the platform's store page, grants
	/// 10 diamonds and saves. Declining shows a further message.
	/// </summary>
	public void OpenReviewAndroid()
	{
		if (this.place.ID == 3 && !GameManager.instance.reviewed)
		{
			GameManager.instance.reviewed = true;
			Confirmation c = GameManager.instance.Confirmation("ゲームは楽しんでいただけていますか？");
			c.OK.onClick.AddListener(delegate
			{
				Confirmation c2 = GameManager.instance.Confirmation("よろしければレビューをお願いします(報酬:10ダイア)。\n一人で寂しく作っているので応援が励みになります。\nご要望は設定画面からお願いします。");
				c2.OK.onClick.AddListener(delegate
				{
					if (Application.platform == RuntimePlatform.Android)
					{
						Application.OpenURL("market://details?id=com.example.game");
					}
					else if (Application.platform == RuntimePlatform.IPhonePlayer)
					{
						Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=APP_STORE_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software");
					}
					GameManager.instance.NortificationCommon("10ダイア入手");
					GameManager.instance.inventoryManager.AddDiamond(10);
					GameManager.instance.Save(false);
				});
			});
			c.NO.onClick.AddListener(delegate
			{
				GameManager.instance.Confirmation("ご不便をおかけして申し訳ありません。\nお手数ですが、ご要望は設定画面からお願いします。");
			});
		}
	}

	/// <summary>
	/// Same flow and conditions as OpenReviewAndroid, including the platform check inside the
	/// callback.
	/// </summary>
	public void OpenReviewIOS()
	{
		if (this.place.ID == 3 && !GameManager.instance.reviewed)
		{
			GameManager.instance.reviewed = true;
			Confirmation c = GameManager.instance.Confirmation("ゲームは楽しんでいただけていますか？");
			c.OK.onClick.AddListener(delegate
			{
				Confirmation c2 = GameManager.instance.Confirmation("よろしければレビューをお願いします(報酬:10ダイア)。\n一人で寂しく作っているので応援が励みになります。\nご要望は設定画面からお願いします。");
				c2.OK.onClick.AddListener(delegate
				{
					if (Application.platform == RuntimePlatform.Android)
					{
						Application.OpenURL("market://details?id=com.example.game");
					}
					else if (Application.platform == RuntimePlatform.IPhonePlayer)
					{
						Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=APP_STORE_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software");
					}
					GameManager.instance.NortificationCommon("10ダイア入手");
					GameManager.instance.inventoryManager.AddDiamond(10);
					GameManager.instance.Save(false);
				});
			});
			c.NO.onClick.AddListener(delegate
			{
				GameManager.instance.Confirmation("ご不便をおかけして申し訳ありません。\nお手数ですが、ご要望は設定画面からお願いします。");
			});
		}
	}

	/// <summary>
	/// Hides the adventure UI and battle buttons, switches to BGM "001" and starts the fade home.
	/// </summary>
	private void ReturnHome()
	{
		this.placeNamePanel.SetActive(false);
		this.restoreBtn.gameObject.SetActive(false);
		this.battleManager.DeactivateBtns();
		SoundManager.instance.PlayBGM("001", 0.1f);
		base.StartCoroutine(this.ReturnHomeFade(2f));
	}

	/// <summary>
	/// Timeline: wait for delay, cover the screen over 2s, swap in the default texture, wait 1s,
	/// then uncover. `started` is cleared 1s after that, so a new adventure cannot begin during the
	/// fade. Walkers restart at once, and their loop callbacks resume background changes once
	/// `started` is false.
	/// </summary>
	private IEnumerator ReturnHomeFade(float delay = 2f)
	{
		yield return new WaitForSeconds(delay);
		this.placeChangeFader.DOFillAmount(1f, 2f);
		yield return new WaitForSeconds(2f);
		this.bgQuad.GetComponent<Renderer>().material.mainTexture = this.defaultTexture;
		yield return new WaitForSeconds(1f);
		this.placeChangeFader.DOFillAmount(0f, 1f);
		base.StartCoroutine(Enhancer.DelayMethod(this, 1f, delegate
		{
			this.started = false;
		}));
		this.RandomBG();
		this.WalkPlayers();
		yield break;
	}

	/// <summary>
	/// Cancelling the confirmation leaves the adventure running. Retiring ends the pending
	/// encounter wait, boss warning and walk, so no new battle starts on the way home.
	/// </summary>
	public void Retire()
	{
		Confirmation c = GameManager.instance.Confirmation("帰還しますか？");
		c.OK.onClick.AddListener(delegate
		{
			// This also cancels a delayed Move queued by WinBattle and an in-progress StartMove or
			// WaitEncount.
			base.StopAllCoroutines();
			this.bossAppearSeq.Kill();
			this.bossAppearTxtPanel.SetActive(false);
			this.currentState = AdventureManager.AdventureStates.WAIT;
			this.restoreBtn.gameObject.SetActive(false);
			this.Stop();
			this.battleManager.StopBattle();
			this.ReturnHome();
		});
	}

	/// <summary>
	/// Timeline: fade the word in over 1s, hold 5s, fade out over 0.5s, then hide the panel.
	/// </summary>
	private void ShowPlaceEndWord(string word = "Clear!")
	{
		this.placeClear.gameObject.SetActive(true);
		this.placeClear.GetComponentInChildren<Text>().text = word;
		Sequence seq = DOTween.Sequence();
		seq.Append(this.placeClear.DOFade(1f, 1f));
		seq.AppendInterval(5f);
		seq.Append(this.placeClear.DOFade(0f, 0.5f));
		seq.AppendCallback(delegate
		{
			this.placeClear.gameObject.SetActive(false);
		});
	}

	public void RandomWalk()
	{
		this.WalkPlayers();
	}

	/// <summary>
	/// Each walker starts at a random x between 170 and 230 and walks at animator speed 0.3 to a
	/// random x between -250 and -175 over 20s, restarting forever. Every completed pass flags a
	/// background change and picks a new random look.
	/// </summary>
	private void WalkPlayers()
	{
		List<string> image = new List<string>
		{
			"hero",
			"woman1",
			"woman2",
			"woman3",
			"woman4",
			"woman5",
			"woman6",
			"woman7",
			"woman8",
			"woman9",
			"man1",
			"man2",
			"man3",
			"man4",
			"man5",
			"man6",
			"man7",
			"man8",
			"man9",
			"man10"
		};
		this.walkers.ForEach(delegate(GameObject w)
		{
			w.SetActive(true);
			float localX = UnityEngine.Random.Range(170f, 230f);
			w.transform.localPosition = new Vector3(localX, w.transform.localPosition.y, 0f);
			this.ChangeWalkAnimation(w.GetComponent<Animator>(), image.Random<string>());
			w.GetComponent<Animator>().SetTrigger("Walk");
			w.GetComponent<Animator>().speed = 0.3f;
			w.transform.DOLocalMoveX(UnityEngine.Random.Range(-175f, -250f), 20f, false).SetLoops(-1, LoopType.Restart).OnStepComplete(delegate
			{
				this.changeBG = true;
				this.ChangeWalkAnimation(w.GetComponent<Animator>(), image.Random<string>());
			});
		});
	}

	/// <summary>
	/// Killing the tweens also stops their loop callbacks, so no background changes are flagged
	/// during an adventure.
	/// </summary>
	private void StopWalkPlayers()
	{
		this.walkers.ForEach(delegate(GameObject w)
		{
			DOTween.Kill(w.transform, false);
			w.SetActive(false);
		});
	}

	/// <summary>
	/// Loads the clip from Resources under "Animator/" and overrides the "hero" slot of a new
	/// override controller built on playerAnimatorCtrl.
	/// </summary>
	private void ChangeWalkAnimation(Animator anim, string image)
	{
		AnimatorOverrideController animCtrl = new AnimatorOverrideController();
		animCtrl.runtimeAnimatorController = this.playerAnimatorCtrl;
		animCtrl["hero"] = Resources.Load<AnimationClip>("Animator/" + image);
		anim.runtimeAnimatorController = animCtrl;
	}

	/// <summary>
	/// Flow: Move sets SEARCH; Update moves SEARCH to WAIT while WaitEncount rolls; a hit or the
	/// boss timer sets ENCOUNTED, and Update then starts the battle and returns to WAIT.
	/// </summary>
	public enum AdventureStates
	{
		WAIT,
		SEARCH,
		ENCOUNTED
	}
}
