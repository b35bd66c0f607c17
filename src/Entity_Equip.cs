using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Equipment base stats. category only matters for weapons, and kind is a free string, so its
/// values must match exactly wherever it is compared.
/// </summary>
public class Entity_Equip : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// 装備ID
        /// </summary>
        public int id;

        /// <summary>
        /// 装備名
        /// </summary>
        public string name;

        /// <summary>
        /// アイコンの画像名
        /// </summary>
        public string image;

        /// <summary>
        /// 武器か防具かアクセサリか
        /// </summary>
        public string kind;

        /// <summary>
        /// 武器の場合、種類分けを行う
        /// </summary>
        public string category;
        
        
        /// <summary>
        /// 装備の生命力
        /// </summary>
        public int hp;

        /// <summary>
        /// 装備の攻撃力
        /// </summary>
        public int atk;

        /// <summary>
        /// 装備の防御力
        /// </summary>
        public int def;

        /// <summary>
        /// ガード率
        /// </summary>
        public double guard;

        /// <summary>
        /// 回避率
        /// </summary>
        public double evade;

        /// <summary>
        /// 命中率
        /// </summary>
        public double hit;

        /// <summary>
        /// 貫通力
        /// </summary>
        public double penetrate;
        
        /// <summary>
        /// クリティカル発生率
        /// </summary>
        public double critPercent;

        /// <summary>
        /// クリティカルダメージ补正
        /// </summary>
        public double critDmg;

        /// <summary>
        /// 夜到達ターンを何パーセント短縮するか
        /// </summary>
        public double timeShort;

        /// <summary>
        /// UR上昇値
        /// </summary>
        public int qualityUP;

        /// <summary>
        /// 素材量％減量
        /// </summary>
        public double lessIngredient;
    }

    /// <summary>
    /// Rows keep the order in which they are stored in the asset.
    /// </summary>
    public List<Param> param = new List<Param>();
}
