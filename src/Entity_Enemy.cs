using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Enemy stats table, one Param per row. Rates are doubles, while hp, atk, def and exp are whole
/// numbers.
/// </summary>
public class Entity_Enemy : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// id
        /// </summary>
        public int id;

        /// <summary>
        /// 敵の名前
        /// </summary>
        public string name;

        /// <summary>
        /// 画像
        /// </summary>
        public string image;

        /// <summary>
        /// 倒した時に獲得できる経験値
        /// </summary>
        public int exp;

        /// <summary>
        /// 体力値
        /// </summary>
        public int hp;

        /// <summary>
        /// 攻撃力
        /// </summary>
        public int atk;
        
        /// <summary>
        /// 防御力
        /// </summary>
        public int def;

        /// <summary>
        /// 回避率
        /// </summary>
        public double evade;

        /// <summary>
        /// ガード率
        /// </summary>
        public double guard;

        /// <summary>
        /// 命中率
        /// </summary>
        public double hit;

        /// <summary>
        /// 貫通力
        /// </summary>
        public double penetrate;

        /// <summary>
        /// クリティカル率
        /// </summary>
        public double critPercent;

        /// <summary>
        /// クリティカル威力
        /// </summary>
        public double critDmg;

        /// <summary>
        /// 所持しているスキル
        /// </summary>
        public int activeSkillId;

        /// <summary>
        /// 画像のスケール(X)
        /// </summary>
        public int scaleX;
        /// <summary>
        /// 画像のスケール(Y)
        /// </summary>
        public int scaleY;
        /// <summary>
        /// HPバーのスケール(X)
        /// </summary>
        public int hpbarScaleX;
           

    }

    /// <summary>
    /// Rows keep the order in which they are stored in the asset.
    /// </summary>
    public List<Param> param = new List<Param>();
}
