/*
 * Records one-time achievements as sets of ids restored from TrophySavedata. Each Add method
 * rewards only an id new to its set: it shows a notification, adds diamonds through the inventory
 * manager and plays the trophy sound. A repeat id returns false and does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrophyManager : MonoBehaviour {
	public HashSet<int> firstClearIds = new HashSet<int>();
	public HashSet<int> searchMasterIds = new HashSet<int>();
	public HashSet<int> makeMasterIds = new HashSet<int>();
	public HashSet<int> makeLegendIds = new HashSet<int>();
	public HashSet<int> playerLevel50Ids = new HashSet<int>();
	public HashSet<int> playerLevel99Ids = new HashSet<int>();
	
	public void Init(TrophySavedata ts) {
		// Each saved array becomes a fresh set that replaces the current one, and duplicates in
		// the saved data collapse; a null array throws ArgumentNullException.
		firstClearIds = new HashSet<int>(ts.fc);
		searchMasterIds = new HashSet<int>(ts.sm);
		makeMasterIds = new HashSet<int>(ts.mm);
		makeLegendIds = new HashSet<int>(ts.ml);
		playerLevel50Ids = new HashSet<int>(ts.l50);
		playerLevel99Ids = new HashSet<int>(ts.l99);
	}
	
	public bool AddFirstClear(int id, string placeName) {
		if (firstClearIds.Add(id)) {
			ShowNortification(placeName + " ヘルクリア\nダイヤ10獲得");
			AddDiamond();
			SoundManager.instance.PlayTrophySE();
			return true;
		}
		return false;
	}
	
	public bool AddSearchMaster(int id, string placeName) {
		if (searchMasterIds.Add(id)) {
			ShowNortification(placeName + " 探索度MAX\nダイヤ10獲得");
			AddDiamond();
			SoundManager.instance.PlayTrophySE();
			return true;
		}
		return false;
	}
	
	public bool AddMakeMaster(int id, string productName) {
		if (makeMasterIds.Add(id)) {
			ShowNortification(productName + " 熟練度MAX\nダイヤ10獲得");
			AddDiamond();
			SoundManager.instance.PlayTrophySE();
			return true;
		}
		return false;
	}

	public bool AddMakeLegend(int id, string equipName) {
		if (makeLegendIds.Add(id)) {
			ShowNortification(equipName + " レジェンド初作成\nダイヤ30獲得");
			// Legend and level-50 trophies pay 30 and level 99 pays 50; the other three pay the
			// default 10.
			AddDiamond(30);
			SoundManager.instance.PlayTrophySE();
			return true;
		}
		return false;
	}
	
	public bool AddPlayerLevel50(int id, string playerName) {
		if (playerLevel50Ids.Add(id)) {
			ShowNortification(playerName + "のレベル50達成\nダイヤ30獲得");
			AddDiamond(30);
			SoundManager.instance.PlayTrophySE();
			return true;
		}
		return false;
	}
	
	public bool AddPlayerLevel99(int id, string playerName) {
		if (playerLevel99Ids.Add(id)) {
			ShowNortification(playerName + "のレベル99達成\nダイヤ50獲得");
			AddDiamond(50);
			SoundManager.instance.PlayTrophySE();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The default of 10 matches the amount named in the first three notifications.
	/// </summary>
	private void AddDiamond(int num = 10) {
		GameManager.instance.inventoryManager.AddDiamond(num);
	}
	
	private void ShowNortification(string txt) {
		GameManager.instance.NortificationTrophy(txt);
	}
}
