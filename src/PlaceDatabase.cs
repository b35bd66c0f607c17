/*
 * Creates Place objects from serialized place rows, can restore saved experience and first-search
 * flags, and answers level questions from a per-place table of experience thresholds. Level
 * queries filter the threshold rows by place id and order them by row id, relying on thresholds
 * that rise with id. Progress queries ask GameManager's placeManager for the current level and
 * stop at level 10. Rank information merges a place's ingredient appearance ranks with the places
 * it unlocks into one list sorted by rank.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PlaceDatabase : MonoBehaviour {
    /// <summary>
    /// 最大レベル
    /// </summary>
    const int MAXLEVEL = 10;

    [SerializeField]
    Entity_Place placeEntity;
    [SerializeField]
    Entity_PlaceLevel levelEntity;

    //場所を生成
    public Place GenerateById(int id) {
        foreach (Entity_Place.Param p in placeEntity.param) {
            if (p.id == id) {
                return new Place(p);
            }
        }
        return null;
    }

    //場所を生成
    public List<Place> GenerateAll(List<PlaceSavedata> ps) {
        List<Place> list = new List<Place>();
        foreach (Entity_Place.Param p in placeEntity.param) {
            Place temp = new Place(p);
            // With no save list, every place starts fresh; a place missing from the list also
            // stays fresh.
            if (ps != null) {
                PlaceSavedata savedata = ps.FirstOrDefault(pl => pl.id == p.id);
                if (savedata != null) {
                    temp.AddExp(savedata.exp,false);
                    // Only a value of 1 marks the place as searched; any other value clears the
                    // flag.
                    if (savedata.fs == 1) {
                        temp.firstSearched = true;
                    }else {
                        temp.firstSearched = false;
                    }
                }
            }
            list.Add(temp);
        }

        return list;
    }

    //EXPからLevelを返す
    public int GetLevel(int placeId, int exp) {
        var temp = levelEntity.param.Where((l => l.placeId == placeId));
        // Walks thresholds from the highest id down and returns the level of the first one not
        // above exp. With thresholds 0, 100 and 250 for levels 1 to 3, exp 120 gives level 2. With
        // no rows, or exp below every threshold, the result is 1.
        var t = temp.OrderByDescending(p => p.id);
        foreach (Entity_PlaceLevel.Param p in t) {
            if (p.exp <= exp)
                return p.level;
        }

        return 1;
    }


    //次のLevel情報
    public int GetNextLevelExp(int placeId,int exp) {
        // At the level cap this returns 0 before any threshold is searched.
        if(GameManager.instance.placeManager.FindById(placeId).Level >= MAXLEVEL) {
            return 0;
        }

        var temp = levelEntity.param.Where((l => l.placeId == placeId));
        var t = temp.OrderBy(p => p.id);
        // Returns the distance to the first threshold above exp, e.g. 250 − 120 = 130, or -1 when
        // none is higher.
        foreach (Entity_PlaceLevel.Param p in t) {
            if (p.exp > exp)
                return p.exp-exp;
        }

        return -1;
    }

    //Rankのmaxに対する比率で返す
    public float GetNextLevelExpRatio(int placeId,int exp) {
        if (GameManager.instance.placeManager.FindById(placeId).Level >= MAXLEVEL) {
            return 0;
        }

        // maxExp holds the previous threshold, starting from 0, so the ratio measures progress
        // within the current level only.
        int maxExp = 0;
        var temp = levelEntity.param.Where((l => l.placeId == placeId));
        var t = temp.OrderBy(p => p.id);
        foreach (Entity_PlaceLevel.Param p in t) {
            if (p.exp > exp) {

                // With exp 120 between thresholds 100 and 250, this gives 20 / 150 ≈ 0.13.
                int tempExp = exp - maxExp;
                int tempMax = p.exp - maxExp;

                return (float)tempExp / (float)tempMax;
            }
            maxExp = p.exp;
        }

        return -1;
    }

    //指定するplaceの探す出現ランク情報を取得
    public IOrderedEnumerable<KeyValuePair<int,string>> SearchRankInformation(Place place) {
        List<KeyValuePair<int,string>> temp = new List<KeyValuePair<int, string>>();
        // Ingredients with an appearance rank of 0 are left out.
        foreach (KeyValuePair<Ingredient, int> kvp in place.ingredientAndAppearRank.Where(kvp => kvp.Value != 0)) {
            temp.Add(new KeyValuePair<int,string>(kvp.Value, kvp.Key.NameWithColor));
        }

        // Places that this place unlocks are listed at their OpenRank as green-named unlock
        // entries.
        IEnumerable<Place> resultPlace = GameManager.instance.placeManager.places.Where(p => p.OpenPlaceId == place.ID);
        if (resultPlace != null) {
            foreach (Place p in resultPlace) {
                temp.Add(new KeyValuePair<int, string>(p.OpenRank, "<color=green>"+p.Name+"</color> 開放"));
            }
        }
        

        // OrderBy is stable, so at equal ranks ingredients stay ahead of unlock entries.
        return temp.OrderBy(kvp => kvp.Key);
    }

}
