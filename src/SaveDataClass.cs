/*
 * Defines the plain classes that make up the JSON save, using short field names. SaveGamedata's
 * constructor snapshots players, items, places, blueprints and trophies, and SetTimeManager adds
 * timer state. After loading, GeneratePlayers and GenerateItems rebuild runtime objects, and Equip
 * reapplies equipment once the inventory and player managers hold them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Copied from Player's ID, Name, Level, Exp and Position.
/// </summary>
public class PlayerSavedata
{
    public int id;  //
    public string nm;
    public int lv;
    public int exp;
    public int pos;
}

/// <summary>
/// Pid is the wearer's id, and Equip treats -1 as unequipped. Bdy is cast to Player.BodyParts on
/// load. Efs lists effect ids, and fav is 1 for favorite or 0 otherwise.
/// </summary>
public class EquipSavedata
{
    public int id;   //
    public string nm; //
    public int pid;  // プレイヤーID
    public int bdy;  // 体の位置
    public int rty;  //　レアリティ
    public double ur;    // プラス数値の倍率
    public int enh;  //強化値

    public List<int> efs = new List<int>();
    public int fav;
}

/// <summary>
/// Nm holds the ingredient count (Num), not a name. Fav is 1 or 0.
/// </summary>
public class IngredientSavedata
{
    public int id;
    public int nm;
    public int fav;

}

/// <summary>
/// Bids holds the ids from the time manager's createItemList, and pid is the collect place's id.
/// </summary>
public class TimeManagerSavedata
{
    public DateTime mct;
    public List<int> bids = new List<int>();
    public DateTime lct;
    public int pid;
    public DateTime rewardVideo;
}

public class PlaceSavedata
{
    public int id;
    public int exp;
    /// <summary>
    /// Fs is 1 when the place was first searched, otherwise 0.
    /// </summary>
    public int fs; //ファーストサーチ

}

public class BlueprintSavedata
{
    public int id;
    public int exp;
}

/// <summary>
/// Each list is a copy of one of the trophy manager's id collections.
/// </summary>
public class TrophySavedata
{
    public List<int> fc = new List<int>();
    public List<int> sm = new List<int>();
    public List<int> mm = new List<int>();
    public List<int> ml = new List<int>();
    public List<int> l50 = new List<int>();
    public List<int> l99 = new List<int>();
}

public class SaveGamedata
{
    public int smr;
    public int sme;
    public int st;  //並び順
    public int it;  //アイテム種類
    public int dm;  // ダイヤ
    public int rsp;

    public int milv;
    public int ltlv;
    public int qulv;
    public int eulv;
    public int canrebirth;
    public int reviewed;

    public float bgm;   // bgmの音量
    public float se;    // seの音量

	public int enh;		//強化

    public List<PlayerSavedata> pds = new List<PlayerSavedata>();
    public List<EquipSavedata> eqs = new List<EquipSavedata>();
    public List<IngredientSavedata> ings = new List<IngredientSavedata>();

    public List<PlaceSavedata> pls = new List<PlaceSavedata>();
    public List<BlueprintSavedata> bps = new List<BlueprintSavedata>();
    public TimeManagerSavedata tms = new TimeManagerSavedata();
    public TrophySavedata ts = new TrophySavedata();

    /// <summary>
    /// The parameterless constructor is required so LitJson can instantiate this class when reading
    /// a save, since declaring the other constructor removes the implicit one.
    /// </summary>
    public SaveGamedata()
    {
    }

    /// <summary>
	/// ゲームスタート時新しくセーブデータを作成する
	/// </summary>
	public SaveGamedata(List<Player> players, List<Item> items, List<Place> places, List<Blueprint> blueprints, TrophyManager trophyManager)
    {
        foreach(var player in players)
        {
            var pd = new PlayerSavedata();
            pd.id = player.ID;
            pd.nm = player.Name;
            pd.lv = player.Level;
            pd.exp = player.Exp;
            pd.pos = player.Position;
            pds.Add(pd);
        }

        // Items are split on IsEquippable, and each side is cast to Equip or Ingredient.
        foreach (var item in items.Where(i=>i.IsEquippable == true))
        {
            var eq = new EquipSavedata();

            var equip = item as Equip;
            eq.id = equip.ID;
            eq.nm = equip.Name;
            eq.pid = equip.equippedPlayerId;
            eq.bdy = equip.equippedBody;
            eq.ur = equip.Uprate;
            eq.rty = (int)(equip.rarity);
            eq.enh = equip.Enhance;

            foreach(var effect in equip.effects)
            {
                eq.efs.Add(effect.ID);
            }

            var fav = 0;
            if(equip.favorite == true)
            {
                fav = 1;
            }
            eq.fav = fav;

            eqs.Add(eq);
        }

        foreach (var item in items.Where(i => i.IsEquippable == false))
        {
            var ing = new IngredientSavedata();

            var ingredient = item as Ingredient;
            ing.id = ingredient.ID;
            ing.nm = ingredient.Num;

            var fav = 0;
            if(ingredient.favorite == true)
            {
                fav = 1;
            }
            ing.fav = fav;

            ings.Add(ing);
        }

        foreach (var place in places)
        {
            var pl = new PlaceSavedata();
            pl.id = place.ID;
            pl.exp = place.EXP;
            pl.fs = place.firstSearched==true?1:0;
            pls.Add(pl);
        }

        foreach(var bp in blueprints)
        {
            var sbp = new BlueprintSavedata();
            sbp.id = bp.ID;
            sbp.exp = bp.EXP;
            bps.Add(sbp);
        }

        // Replaces the default trophy object. ToList copies, so later trophy changes don't alter
        // this snapshot.
        var ts = new TrophySavedata();
        ts.fc = trophyManager.firstClearIds.ToList();
        ts.sm = trophyManager.searchMasterIds.ToList();
        ts.mm = trophyManager.makeMasterIds.ToList();
        ts.ml = trophyManager.makeLegendIds.ToList();
        ts.l50 = trophyManager.playerLevel50Ids.ToList();
        ts.l99 = trophyManager.playerLevel99Ids.ToList();

        this.ts = ts;
    }

    /// <summary>
    /// This is called separately from the constructor, and without it tms keeps its defaults. Bids
    /// is appended, so a second call duplicates ids. CollectPlace must be non-null.
    /// </summary>
    public void SetTimeManager(TimeManager tm)
    {
        tms.mct = tm.makeCompleteTime;
        foreach (var id in tm.createItemList.Select(item => item.ID)){
            tms.bids.Add(id); 
        }
        tms.pid = tm.collectPlace.ID;
        tms.lct = tm.lastCollectedTime;
        tms.rewardVideo = tm.lastViewRewardVideoTime;
    }

    public List<Player> GeneratePlayers()
    {
        List<Player> players = new List<Player>();
        foreach (var pd in this.pds)
        {
            players.Add(new Player(pd));
        }
        return players;
    }

    /// <summary>
    /// Equipment is rebuilt before ingredients. Entries the item database returns null for are
    /// dropped.
    /// </summary>
    public List<Item> GenerateItems()
    {
        List<Item> items = new List<Item>();
        foreach (var eq in this.eqs)
        {
            var equip = GameManager.instance.itemDatabase.GenerateEquipBySavedata(eq);
            if (equip != null)
            {
                items.Add(equip);
            }
        }

        foreach (var ing in this.ings)
        {
            var fav = false;
            if(ing.fav == 1)
            {
                fav = true;
            }
            var ingredient = GameManager.instance.itemDatabase.GenerateIngredientById(ing.id, ing.nm, fav);
            if (ingredient != null)
            {
                items.Add(ingredient);
            }
        }

        
        return items;
    }

    /// <summary>
    /// This needs the inventory and player managers already loaded. A missing wearer id yields a
    /// null player from FirstOrDefault. The trailing true is passed through to
    /// inventoryManager.Equip.
    /// </summary>
    public void Equip()
    {
        var equips = GameManager.instance.inventoryManager.GetEquip();
        foreach(var equip in equips)
        {
            if (equip.equippedPlayerId != -1)
            {
                var player = GameManager.instance.playerManager.players.FirstOrDefault(p => p.ID == equip.equippedPlayerId);
                GameManager.instance.inventoryManager.Equip(player, equip, (Player.BodyParts)(equip.equippedBody), true);
            }
        }
        
    }
}

/// <summary>
/// Color names for 5-, 4- and 3-star rarity.
/// </summary>
public class TextMaster
{
	public static string COLOR_5star = "red";
	public static string COLOR_4star = "orange";
	public static string COLOR_3star = "aqua";
}
