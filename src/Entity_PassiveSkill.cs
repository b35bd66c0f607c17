using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passive skill bonuses. Stat fields are additive doubles, and isTwoHand marks a skill that uses
/// both hands.
/// </summary>
public class Entity_PassiveSkill : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// パッシブスキルID
        /// </summary>
        public int id;

        /// <summary>
        /// 装備スキル名
        /// </summary>
        public string name;

        /// <summary>
        /// HP加算
        /// </summary>
        public double hp;
        /// <summary>
        /// 攻撃力加算
        /// </summary>
        public double atk;
        /// <summary>
        /// 防御力加算
        /// </summary>
        public double def;
        /// <summary>
        /// ガード力加算
        /// </summary>
        public double guard;
        /// <summary>
        /// 回避力加算
        /// </summary>
        public double evade;
        /// <summary>
        /// 命中力加算
        /// </summary>
        public double hit;
        /// <summary>
        /// 貫通力加算
        /// </summary>
        public double penetrate;
        /// <summary>
        /// クリティカル発生率 加算
        /// </summary>
        public double critPercent;
        /// <summary>
        /// クリティカルダメージ加算
        /// </summary>
        public double critDmg;

        /// <summary>
        /// 倒した時にドロップアイテムの獲得率が増える
        /// </summary>
        public double drop;
        
        /// <summary>
        /// 敵を倒した時の経験値獲得量がが増える
        /// </summary>
        public double exp;

        /// <summary>
        /// 両手を使うかどうか
        /// </summary>
        public bool isTwoHand;
    }

    /// <summary>
    /// Rows keep the order in which they are stored in the asset.
    /// </summary>
    public List<Param> param = new List<Param>();
}
