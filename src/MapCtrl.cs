using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map screen: the open places, the selected place's information, and its go and collect
/// buttons.
/// </summary>
public class MapCtrl : BaseCtrl {
	public static MapCtrl instance = null;
	[HideInInspector] public Place selectedPlace;
	/// <summary>
	/// Set to rebuild the place list on the next frame.
	/// </summary>
	[HideInInspector] public bool hideAllPlaces;
	public Text placeList;
	public Text placeInfo;
	public Image nextLevelBar;
	[HideInInspector] public List<Place> openPlaces = new List<Place>();

	void Awake() {
		instance = this;
		// The list is built on the first frame, after GameManager.Start has made the places.
		hideAllPlaces = true;
	}

	void Update() {
		if (hideAllPlaces) {
			hideAllPlaces = false;
			Reload();
		}
	}

	public override void Reload() {
		if (selectedPlace == null) {
			selectedPlace = GameManager.instance.placeManager.FindById(1);
		}
		CanGoPlaces();
		ReloadPlaceInfo();
	}

	/// <summary>
	/// A place is open when it names no opening place, or when that place has reached OpenRank.
	/// Nothing is listed while the places are still being built.
	/// </summary>
	public void CanGoPlaces() {
		PlaceManager placeManager = GameManager.instance.placeManager;
		if (placeManager.places == null) {
			return;
		}
		openPlaces = placeManager.places.Where(p => p.OpenPlaceId == 0 || placeManager.FindById(p.OpenPlaceId).Level >= p.OpenRank).ToList();
		placeList.text = string.Join("\n", openPlaces.Select(p => p.ID + ":" + p.Name + " Lv" + p.Level));
	}

	/// <summary>
	/// The selected place's name, level, exp to the next level, and the hints of what appears at
	/// which level.
	/// </summary>
	public void ReloadPlaceInfo() {
		if (selectedPlace == null) {
			return;
		}
		PlaceDatabase placeDatabase = GameManager.instance.placeDatabase;
		string str = selectedPlace.Name + " 探索Lv" + selectedPlace.Level;
		str += " 次のLvまで:" + placeDatabase.GetNextLevelExp(selectedPlace.ID, selectedPlace.EXP);
		foreach (KeyValuePair<int, string> kvp in placeDatabase.SearchRankInformation(selectedPlace)) {
			str += "\nLv" + kvp.Key + " " + kvp.Value;
		}
		placeInfo.text = str;
		nextLevelBar.fillAmount = placeDatabase.GetNextLevelExpRatio(selectedPlace.ID, selectedPlace.EXP);
	}

	public void SelectPlace(Place p) {
		selectedPlace = p;
		ReloadPlaceInfo();
	}

	/// <summary>
	/// Starts an adventure at the selected place; difficulty 1 is normal, 2 hard, 3 hell.
	/// </summary>
	public void TapGo(int difficulty) {
		SoundManager.instance.PlayButtonSE();
		CanGoPlaces();
		if (!openPlaces.Contains(selectedPlace)) {
			GameManager.instance.NortificationCommon("この場所はまだ開放されていません");
			return;
		}
		GameManager.instance.adventureManager.StartAdventure(selectedPlace, difficulty);
	}

	public void TapCollect() {
		SoundManager.instance.PlayButtonSE();
		if (!selectedPlace.canCollect) {
			GameManager.instance.NortificationCommon("この場所では採集できません");
			return;
		}
		CanGoPlaces();
		if (!openPlaces.Contains(selectedPlace)) {
			GameManager.instance.NortificationCommon("この場所はまだ開放されていません");
			return;
		}
		GameManager.instance.timeManager.SetCollect(selectedPlace);
		GameManager.instance.NortificationCommon(selectedPlace.Name + "で採集を始めました");
		GameManager.instance.Save();
	}
}
