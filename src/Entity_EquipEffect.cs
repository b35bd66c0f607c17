using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random equipment effects. Each stat field is a rate added to the base value, rarity is an
/// integer tier, and suffix can hold several strings.
/// </summary>
public class Entity_EquipEffect : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// 装備効果ID
        /// </summary>
        public int id;
        /// <summary>
        /// 装備効果名
        /// </summary>
        public string name;

        /// <summary>
        /// レアリティ
        /// </summary>
        public int rarity;

        /// <summary>
        /// HP加算率
        /// </summary>
        public double hp;
        /// <summary>
        /// 攻撃力加算率
        /// </summary>
        public double atk;
        /// <summary>
        /// 防御力加算率
        /// </summary>
        public double def;
        /// <summary>
        /// ガード力加算率
        /// </summary>
        public double guard;
        /// <summary>
        /// 回避力加算率
        /// </summary>
        public double evade;
        /// <summary>
        /// 命中力加算率
        /// </summary>
        public double hit;
        /// <summary>
        /// 貫通力加算率
        /// </summary>
        public double penetrate;
        /// <summary>
        /// クリティカル発生率 加算率
        /// </summary>
        public double critPercent;
        /// <summary>
        /// クリティカルダメージ加算率
        /// </summary>
        public double critDmg;
        /// <summary>
        /// 敵を倒した時の経験値獲得量
        /// </summary>
        public double exp;
        /// <summary>
        /// 接尾語
        /// </summary>
        public string[] suffix;

    }

    /// <summary>
    /// Rows keep the order in which they are stored in the asset.
    /// </summary>
    public List<Param> param = new List<Param>();
}
