/*
 * Builds a crafting recipe from one data row by turning its ingredient ids into Ingredient objects
 * paired with required counts and generating the product item. It also tracks experience for that
 * recipe up to a cap of 10. Each gain is reported to GameManager as smith experience, and a trophy
 * is recorded when the cap is reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class Blueprint {
    const int MAXEXP = 10;

    public int ID { get; set; }
    public int Difficulty { get; set; }
    public int EXP { get; set; }
    public int NeedSmithRank { get; set; }
    public int Time { get; set; }
    public string Description { get; set; }

    public List<KeyValuePair<Ingredient, int>> materials = new List<KeyValuePair<Ingredient, int>>();
    public bool isEquip;
    public int MakeItemId { get; set; }
    public Item makeProduct;

    //blueprint生成
    public Blueprint(Entity_Blueprint.Param p) {
        ItemDatabase itemDatabase = GameManager.instance.itemDatabase;
        ID = p.id;
        Difficulty = p.difficulty;
        NeedSmithRank = p.needSmithRank;
        Time = p.time;
        Description = p.description;
        isEquip = p.isEquip;
        MakeItemId = p.makeItemId;
        int index = 0;
        // The ingredient ids and counts are parallel arrays, and index advances for every slot,
        // including skipped ids of 0 or less, so counts stay aligned. For example, ids {5,0,7}
        // with counts {2,0,1} give (5,2) and (7,1).
        foreach (int i in p.materialIngredientId) {
            if (i > 0) {
                KeyValuePair<Ingredient, int> temp = new KeyValuePair<Ingredient, int>(itemDatabase.GenerateIngredientById(i, 1, false), p.materialNum[index]);
                materials.Add(temp);
            }
            index++;
        }

        // An equipment product is generated at Normal rarity; any other product is generated as a
        // single ingredient.
        if (p.isEquip) {
            makeProduct = itemDatabase.GenerateEquipById(p.makeItemId, Item.Rarity.Normal);
        } else {
            makeProduct = itemDatabase.GenerateIngredientById(p.makeItemId, 1, false);
        }

            
    }

    /// <summary>
    /// Expを増やす処理
    /// </summary>
    public bool AddEXP() {
        // Once capped, nothing changes and no smith experience is awarded.
        if(EXP >= MAXEXP) {
            return false;
        }

        EXP++;
        GameManager.instance.AddSmithExp();
        // Fires once, on the step that reaches MAXEXP.
        if (EXP == MAXEXP) {
            GameManager.instance.trophyManager.AddMakeMaster(ID, makeProduct.Name);
        }

        return true;
    }

    public bool IsExpert() {
        if (EXP >= MAXEXP) {
            return true;
        }
        return false;
    }
}
