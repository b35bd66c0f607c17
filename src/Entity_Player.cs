using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Character definitions. hp, atk and def are starting values and the last fields are the maxima.
/// The category flags say which weapon and armor kinds the character can use.
/// </summary>
public class Entity_Player : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// プレイヤー細通しID
        /// </summary>
        public int id;             // id(int) 【1 ... 】】

        /// <summary>
        /// プレイヤー名
        /// </summary>
        public string name;        // 名前(string)

        /// <summary>
        /// 立ち絵
        /// </summary>
        public string image;

        /// <summary>
        /// 職業(人族とか)
        /// </summary>
        public string race;

        /// <summary>
        /// 最初に出現する時の鍛冶屋レベル
        /// </summary>
        public int appearBlacksmithRank;

        /// <summary>
        /// 雇ったときにもらえる装備
        /// </summary>
        public int hireEquipId;

        /// <summary>
        /// 所持しているスキル
        /// </summary>
        public int activeSkillId;
        
        /// <summary>
        /// 所持しているスキルの配列
        /// </summary>
        public int[] passiveSkillId;  // 所持しているスキルの配列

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
        /// 最大体力値
        /// </summary>
        public int lastHp;
        /// <summary>
        /// 最大攻撃力
        /// </summary>
        public int lastAtk;
        /// <summary>
        /// 最大防御力
        /// </summary>
        public int lastDef;

        /// <summary>
        /// 片手剣
        /// </summary>
        public bool categorySword;
        /// <summary>
        /// 斧
        /// </summary>
        public bool categoryAxe;
        /// <summary>
        /// ハンマー
        /// </summary>
        public bool categoryHam;
        /// <summary>
        /// 軽装備
        /// </summary>
        public bool categoryLight;
        /// <summary>
        /// 重装備
        /// </summary>
        public bool categoryHeavy;
    }

    /// <summary>
    /// Rows keep the order in which they are stored in the asset.
    /// </summary>
    public List<Param> param = new List<Param>();
}
