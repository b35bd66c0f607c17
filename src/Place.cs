/*
 * A collection place built from one Entity_Place row. It holds its ingredients paired with the
 * place level that unlocks each, enemy and boss ids for every difficulty, and a level driven by
 * accumulated EXP. AddExp raises EXP and asks the place database for the matching level. When the
 * level changes, it refreshes the reachable map places and grants the search trophy at the top
 * level.
 */
using System.Collections.Generic;
using UnityEngine;
using static Entity_Place;

public class Place {
	/// <summary>
	/// AddExp stops accepting EXP once this value is reached.
	/// </summary>
	private const int MAXEXP = 10000;
	private const int MAXLEVEL = 10;
	public int ID { get; set; }
	public string Name { get; set; }
	public string Image { get; set; }
	public int Difficulty { get; set; }
	public int OpenPlaceId { get; set; }
	public int OpenRank { get; set; }
	public int RecommendBlacksmithRank { get; set; }
	public string BGM { get; set; }
	public int Length { get; set; }
	public bool canCollect;
	public List<KeyValuePair<Ingredient, int>> ingredientAndAppearRank = new List<KeyValuePair<Ingredient, int>>();
	public List<int> enemyNormal = new List<int>();
	public List<int> enemyHard = new List<int>();
	public List<int> enemyHell = new List<int>();
	public int bossNormal;
	public int bossHard;
	public int bossHell;

	public int Level { get; set; }
	public int EXP { get; set; }
	public bool firstSearched = true;

	public Place(Param p) {
		ID = p.id;
		Name = p.name;
		Image = p.image;
		Difficulty = p.difficulty;
		OpenPlaceId  = p.openPlaceId;
		OpenRank = p.openRank;
		BGM = p.bgm;
		Length = p.length;
		canCollect = p.canCollect;
		RecommendBlacksmithRank = p.blacksmithRank;
		Level = 1;
		EXP = 0;

		// n indexes the parallel materialAppearRank array and advances even for skipped ids, so
		// each id stays paired with its own rank.
		int n = 0;
		foreach (int ingId in p.ingredientId) {
			if (ingId > 0) ingredientAndAppearRank.Add(new KeyValuePair<Ingredient, int>(GameManager.instance.itemDatabase.GenerateIngredientById(ingId), p.materialAppearRank[n]));
			n++;
		}
		// Zero ids are empty slots in the row and are dropped.
		foreach (int eId in p.enemyIdNormal) if (eId != 0) enemyNormal.Add(eId);
		foreach (int eId in p.enemyIdHard) if (eId != 0) enemyHard.Add(eId);
		foreach (int eId in p.enemyIdHell) if (eId != 0) enemyHell.Add(eId);
		bossNormal = p.enemyNormalBossId;
		bossHard = p.enemyHardBossId;
		bossHell = p.enemyHellBossId;
	}

	public List<int> GetEnemyIDsByDifficulty(int difficulty) {
		// 2 selects hard and 3 selects hell; any other value, including 0 or 1, falls through to
		// normal.
		switch (difficulty) {
			case 2: return enemyHard;
			case 3: return enemyHell;
		}
		return enemyNormal;
	}

	public int GetBossIdByDifficulty(int difficulty) {
		switch (difficulty) {
			case 2: return bossHard;
			case 3: return bossHell;
		}
		return bossNormal;
	}

	/// <summary>
	/// EXPを加算する	
	/// </summary>
	public bool AddExp(int exp = 1, bool reloadPlaceInfo = true) {
		// The cap is checked before adding, so EXP can end above it: at 9999, adding 5 gives
		// 10004.
		if (EXP >= MAXEXP) return false;
		EXP += exp;
		return LevelUp(reloadPlaceInfo);
	}

	private bool LevelUp(bool reloadPlaceInfo) {
		int newLevel = GameManager.instance.placeDatabase.GetLevel(ID, EXP);
		if (newLevel == -1) Debug.Log("Not found level");

		bool levelUp = false;
		if (Level != newLevel) {
			Level = newLevel;

			// The search trophy fires on the change into level 10; TrophyManager ignores repeats
			// for the same ID.
			if (Level == MAXLEVEL) {
				GameManager.instance.trophyManager.AddSearchMaster(ID, Name);
			}

			if (MapCtrl.instance != null) {
				MapCtrl.instance.CanGoPlaces();
			}
			levelUp = true;
		}

		// TimeManager.Collect passes false while adding many points one by one.
		if (reloadPlaceInfo && MapCtrl.instance != null) {
			MapCtrl.instance.ReloadPlaceInfo();
		}

		return levelUp;
	}

	public bool FirstSearched() {
		if (this.firstSearched) return true;
		return false;
	}
}
