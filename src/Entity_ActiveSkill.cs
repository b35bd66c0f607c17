using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Table of active skills, one Param per row, with ids starting at 100. An empty range or effect
/// means the effect turn and value are unused.
/// </summary>
public class Entity_ActiveSkill : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// スキルID
        /// </summary>
        public int id;             // id(int) 【100 ... 】

        /// <summary>
        /// スキル名
        /// </summary>
        public string name;        // 名前(string)

        /// <summary>
        /// スキル説明
        /// </summary>
        public string description; // 説明(string)

        /// <summary>
        /// スキル発動ターン
        /// </summary>
        public int activateTurn;        //発動ターン

        /// <summary>
        /// ダメージ量
        /// </summary>
        public double damage;           // ダメージ量

        /// <summary>
        /// 効果が自分に適応されるか
        /// </summary>
        public bool isSelf;

        /// <summary>
        /// 効果範囲、全体、単体
        /// 空の場合：効果時間もバリューもない
        /// </summary>
        public string range;

        /// <summary>
        /// スキルが与えるステータス効果
        /// 空の場合：効果時間、バリューは0
        /// </summary>
        public string effect;

        /// <summary>
        /// ステータス効果の発動時間
        /// </summary>
        public int effectTurn;         // 効果時間(int)

        /// <summary>
        /// ステータス効果により影響を与える量
        /// </summary>
        public double effectValue; 
    }

    /// <summary>
    /// Rows keep the order in which they are stored in the asset.
    /// </summary>
    public List<Param> param = new List<Param>();
}
