using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds ingredients and equipment from their tables.
/// </summary>
public class ItemDatabase : MonoBehaviour {

    [SerializeField]
    Entity_Ingredient ingredientEntity;
    [SerializeField]
    Entity_Equip equipEntity;
    [SerializeField]
    Entity_EquipEffect effectEntity;
    [SerializeField]
    Entity_EquipPrefix prefixEntity;

    //idから素材を生成
    public Ingredient GenerateIngredientById(int id, int num = 1, bool fav = false) {
        foreach (Entity_Ingredient.Param p in ingredientEntity.param) {
            if (p.id == id) {
                return new Ingredient(p, num, fav);
            }
        }
        // Returns null when no row has the id.
        return null;
    }

    /// <summary>
    /// The uprate grows 0.1 a rarity step from 1.0 at Normal. Each step above Normal adds an effect
    /// whose rarity is rolled by EquipEffectRarity, at most the equip's; the prefix is one of the
    /// equip's rarity and the suffix comes from the first effect.
    /// </summary>
    public Equip GenerateEquipById(int id, Item.Rarity rarity) {
        Entity_Equip.Param p = equipEntity.param.FirstOrDefault(e => e.id == id);
        if (p == null) {
            return null;
        }
        List<Entity_EquipEffect.Param> effectParams = new List<Entity_EquipEffect.Param>();
        for (int i = 0; i < (int)rarity - (int)Item.Rarity.Normal; i++) {
            int effectRarity = Math.Min(ProbabilityCalculator.EquipEffectRarity(), (int)rarity);
            effectParams.Add(effectEntity.param.Where(e => e.rarity == effectRarity).Random());
        }
        Entity_EquipPrefix.Param prefix = prefixEntity.param.Where(e => e.rarity == (int)rarity).Random();
        string suffix = effectParams.Count > 0 ? effectParams[0].suffix.Random() : "";
        double uprate = 1 + 0.1 * ((int)rarity - (int)Item.Rarity.Normal);
        List<EquipEffect> effects = effectParams.Select(e => new EquipEffect(e)).ToList();
        return new Equip(p, uprate, rarity, effects, prefix == null ? "" : prefix.name, suffix);
    }

    //セーブデータから装備を復元
    public Equip GenerateEquipBySavedata(EquipSavedata eq) {
        Entity_Equip.Param p = equipEntity.param.FirstOrDefault(e => e.id == eq.id);
        if (p == null) {
            return null;
        }
        List<EquipEffect> effects = eq.efs.Select(i => effectEntity.param.FirstOrDefault(e => e.id == i)).Where(e => e != null).Select(e => new EquipEffect(e)).ToList();
        return new Equip(p, eq.nm, eq.pid, eq.bdy, eq.ur, eq.rty, eq.enh, effects, eq.fav == 1);
    }
}
