/*
 * Runs the real-time crafting queue, idle ingredient collection and the rewarded-video cooldown,
 * all timed with UnbiasedTime. Update polls every 30 frames. CheckCollecting turns elapsed time
 * into a batch of draws through Collect. CheckMaking finishes the head Blueprint of createItemList
 * once makeCompleteTime passes. Only the queue head has a completion time; the next item gets its
 * time when the one before it completes or is cancelled.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using static Entity_Place;

using UnityEngine;
using DG.Tweening;

public class TimeManager : MonoBehaviour {
	/// <summary>
	/// IsMakeQueueMax reports full at this count; MakeItem itself does not check it.
	/// </summary>
	private const int MAXQUEUE = 9; //9個まで
	private const double COLLECTTIME = 3.0; //待機で採取
	[HideInInspector] public DateTime makeCompleteTime; //完了時刻
	[HideInInspector] public double remainMakeSec;
	public GameObject makeGO;
	[HideInInspector] public double remainCollectSec; //残り時間
	[HideInInspector] public DateTime lastCollectedTime;
	public Place collectPlace; //採取中の場所

	public InventorySelector houchiCollectResult;

	/// <summary> 
	/// 動画を見た 
	/// </summary>
	public DateTime lastViewRewardVideoTime;

	[HideInInspector] public LinkedList<Blueprint> createItemList = new LinkedList<Blueprint>();

	public GameObject makedEquipPanelPrefab;
	public GameObject makedEquipPanelParent;

	#region Functions
	/// <summary>
	/// Starts at 30 so the very first Update runs both checks.
	/// </summary>
	private int counter = 30;

	void Start () {
	}

	void Update () {
		if (counter >= 30) {
			counter = 0;

			CheckCollecting();
			CheckMaking();
		}
		counter++;
	}

	#region 広告機能
	public bool CanViewRewardVideo() {
		if ((lastViewRewardVideoTime.AddHours(6) - UnbiasedTime.Instance.Now()).TotalSeconds < 0) return true;
		return false;
	}

	public string RemainTimeViewRewardVideo() {
		TimeSpan remain = lastViewRewardVideoTime.AddHours(6) - UnbiasedTime.Instance.Now();
		if (remain.TotalSeconds < 0) return String.Empty;
		
		// Fields are not zero-padded: 1 h 5 min 9 s shows as "1:5:9".
		return $"{remain.Hours}:{remain.Minutes}:{remain.Seconds}";
	}
	#endregion

	#region 作成
	/// <summary>
	/// 作成スタート
	/// </summary>
	/// <param name="bp">作成アイテム</param>
	public void MakeItem(Blueprint bp) {
		createItemList.AddLast(bp);
		if (createItemList.Count == 1) makeCompleteTime = UnbiasedTime.Instance.Now().AddSeconds(GetModifiedMakeSeconds(bp));
	}

	/// <summary>
	/// 作成キューがMAXかどうか
	/// </summary>
	public bool IsMakeQueueMax() {
		if (createItemList.Count >= MAXQUEUE) return true;
		return false;
	}

	/// <summary>
	/// 作成中断
	/// </summary>
	public void CancelCreatingItem() {
		// Throws InvalidOperationException on an empty queue. Otherwise the new head restarts its
		// full time from now.
		createItemList.RemoveFirst();
		if (createItemList.Count >= 1) {
			makeCompleteTime = UnbiasedTime.Instance.Now().AddSeconds(GetModifiedMakeSeconds(createItemList.First()));
		}
	}

	public string ShowRemainMakeTime() {
		remainMakeSec = (makeCompleteTime - UnbiasedTime.Instance.Now()).TotalSeconds;
		if (remainMakeSec < 0) remainMakeSec = 0;
		return ConvertSecToTime((int)remainMakeSec);
	}

	public string GetTotalCreateTime(Blueprint bp) {
		return ConvertSecToTime(GetModifiedMakeSeconds(bp));
	}

	private int GetModifiedMakeSeconds(Blueprint bp) {
		double lessTime = GameManager.instance.playerManager.TotalLessMakeTime;
		int makeSeconds = bp.Time * 60;
		// Minutes become seconds, then are divided by the speed multiplier: 10 minutes at 1.25
		// gives 600 / 1.25 = 480 seconds.
		return (int)(makeSeconds / lessTime);
	}

	private string ConvertSecToTime(int sec) {
		// TimeSpan text, so 480 seconds reads "00:08:00", and a day or more gains a day prefix, as
		// in "1.02:00:00".
		return new TimeSpan(0, 0, sec).ToString();
	}
	#endregion

	#region 採取
	public void SetCollect(Place p) {
		collectPlace = p;
		lastCollectedTime = UnbiasedTime.Instance.Now();
	}

	private double ModifiedCollectTime() {
		double lessTime = GameManager.instance.playerManager.TotalLessSearchTime;
		return COLLECTTIME / lessTime;
	}
	#endregion

	#region アクティブ
	public void CheckCollecting() {
		remainCollectSec = (lastCollectedTime.AddMinutes(ModifiedCollectTime()) - UnbiasedTime.Instance.Now()).TotalSeconds;

		//開始から何秒経ってた？1分を何個含んでいるか
		if (remainCollectSec <= 0) {
			int totalSec = (int)(UnbiasedTime.Instance.Now() - lastCollectedTime).TotalSeconds;
			// At a 3-minute interval with 601 seconds elapsed, (601 + 1) / 180 gives 3
			// collections; maxCollect is then 1440 / 3 = 480, one day's worth.
			int collectNum = (int)((totalSec + 1) / (ModifiedCollectTime() * 60));
			int maxCollect = (int)(24 * 60 / ModifiedCollectTime());

			//24時間までしか溜まらないように
			if (collectNum > maxCollect) collectNum = maxCollect;

			// Resetting to now discards time beyond the whole intervals counted, 61 seconds in the
			// example above.
			lastCollectedTime = UnbiasedTime.Instance.Now();
			Collect(collectNum, "放置結果", collectPlace);
		}
	}

	public void Collect(int num, string title, Place place) {
		List<Ingredient> available = SearchCollectableIngredientsByCurrentLevel(place);

		List<Ingredient> hitIngredients = new List<Ingredient>();
		for (int i = 0; i < num; i++) {
			int rarity = ProbabilityCalculator.CollectRarity();
			IEnumerable<Ingredient> rareFinds = available.Where(ing => (int)ing.rarity == rarity);

			//該当がなければ激安に落としてみる
			if (rareFinds.Count() == 0) rareFinds = available.Where(ing => ing.rarity == Item.Rarity.Poor);

			Ingredient hit = rareFinds.Random();

			GameManager.instance.inventoryManager.AddItem(hit);
			hitIngredients.Add(hit);

			// A level-up can unlock ingredients with a higher appear rank, so the list is rebuilt;
			// false leaves the map info reload out.
			if (place.AddExp(1, false)) {
				available = SearchCollectableIngredientsByCurrentLevel(place);
			}
		}

		// One hit shows a notification, and several open the results panel, fading in over 0.5
		// seconds. Zero hits show nothing, but the game still saves.
		if (hitIngredients.Count == 1) {
			GameManager.instance.NortificationSearch("採集:" + hitIngredients[0].Name, hitIngredients[0]);

		} else if (hitIngredients.Count > 1) {
			houchiCollectResult.gameObject.SetActive(true);
			houchiCollectResult.GetComponent<HouchiResultScript>().title.text = title;
			CanvasGroup cg = houchiCollectResult.GetComponent<CanvasGroup>();
			cg.alpha = 0;
			cg.DOFade(1, 0.5f);

			//同じ素材はまとめて表示してる
			//ing.Num++;しとかないとItemDescriptionのAmountのWHERE句で引っかからない
			HashSet<Ingredient> grouped = new HashSet<Ingredient>();
			// Hits are the shared Ingredient objects from the place list. A hit already in the set
			// raises Num on the entry with the same ID, counting up from the 1 set when the list
			// was built.
			foreach (Ingredient ing in hitIngredients) {
				if (!grouped.Add(ing)) {
					grouped.First(i => ing.ID == i.ID).Num++;
				}
			}
			houchiCollectResult.ShowItems(grouped.ToList());
		}
		GameManager.instance.Save(false);
	}

	public List<Ingredient> SearchCollectableIngredientsByCurrentLevel(Place place) {
		List<Ingredient> available = new List<Ingredient>();
		foreach (KeyValuePair<Ingredient, int> kvp in place.ingredientAndAppearRank) {
			// Keeps only ingredients unlocked by the current place level and not marked
			// adventure-only, resetting Num to 1 on each.
			if (kvp.Value <= place.Level && !kvp.Key.adventureOnly) {
				kvp.Key.Num = 1;
				available.Add(kvp.Key);
			}
		}
		return available;
	}


	public int RemainMakeMin() {
		return (int)(makeCompleteTime - UnbiasedTime.Instance.Now()).TotalMinutes;
	}

	public void CheckMaking() {
		if (createItemList.Count >= 1) {
			remainMakeSec = (makeCompleteTime - UnbiasedTime.Instance.Now()).TotalSeconds;
			if (remainMakeSec <= 0) {
				// Finishes at most one item per check, so an overdue backlog drains one item every
				// 30 frames.
				CompleteMakeFirstQueue();
			}
		}
	}

	public void CompleteMakeFirstQueue(bool useDia = false) {
		Blueprint completed = createItemList.First();
		CompleteMake(completed);
		createItemList.RemoveFirst();
		if (createItemList.Count >= 1) {
			if (!useDia) {
				// Chaining from the previous completion time rather than from now lets time that
				// passed while away count toward the next item.
				makeCompleteTime = makeCompleteTime.AddSeconds(GetModifiedMakeSeconds(createItemList.First()));
			} else {
				//ダイヤ消費なら作成終わった瞬間から
				makeCompleteTime = UnbiasedTime.Instance.Now().AddSeconds(GetModifiedMakeSeconds(createItemList.First()));
			}
		}
		GameManager.instance.Save(false);
		if (makeGO.activeSelf) ConditionCtrl.instance.RenewMakingButton();
	}

	public void CompleteMake(Blueprint createdBP) {
		Item createdItem;
		if (createdBP.isEquip) {
			// Equipment rolls its rarity from the player's quality bonus and blueprint expertise,
			// and the blueprint gains EXP. Other products add the blueprint's makeProduct object
			// itself.
			createdItem = GameManager.instance.itemDatabase.GenerateEquipById(createdBP.MakeItemId, (Item.Rarity)ProbabilityCalculator.EquipRarity(GameManager.instance.playerManager.TotalQualityUp, createdBP.IsExpert()));
			createdBP.AddEXP();

			if (createdItem.rarity == Item.Rarity.Legend) {
				GameManager.instance.trophyManager.AddMakeLegend(createdBP.ID, createdBP.makeProduct.Name);
			}

		} else {
			createdItem = createdBP.makeProduct;
		}

		GameManager.instance.inventoryManager.AddItem(createdItem);
		SoundManager.instance.PlayHammerSE();
		GameObject makedGO = Instantiate(makedEquipPanelPrefab);
		makedGO.transform.SetParent(makedEquipPanelParent.transform, false);
		makedGO.GetComponent<CanvasGroup>().alpha = 0;
		makedGO.GetComponentInChildren<ItemSelectToggle>().Initialize(createdItem);
		makedGO.GetComponent<MakedEquipScript>().Init(createdItem.rarity, createdItem.Name);

		// The result panel fades in over one second, stays for ten, then is destroyed.
		Sequence seq = DOTween.Sequence();
		seq.Append(makedGO.GetComponent<CanvasGroup>().DOFade(1f, 1f))
		   .AppendInterval(10f)
		   .AppendCallback(() => Destroy(makedGO));

		if (MakeCtrl.instance != null && MakeCtrl.instance.gameObject.activeInHierarchy) {
			MakeCtrl.instance.ReloadPartialInfo();
		}
	}
	
	public int SpentDiamondSpeedMake(int min) {
		if (min == 0) return 1;

		// One diamond per started 5 minutes, minimum 1: 0 or 5 minutes cost 1, 6 cost 2, 12 cost
		// 3.
		int diaMakeTimeSub = min / 5;
		if (min % 5 == 0) diaMakeTimeSub--;
		return diaMakeTimeSub + 1;
	}
	#endregion
	#endregion
}
