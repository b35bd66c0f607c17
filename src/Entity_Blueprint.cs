using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Crafting recipes. The required smith rank and difficulty both gate access, and time is given in
/// seconds.
/// </summary>
public class Entity_Blueprint : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// ブループリントID
        /// </summary>
        public int id;             // id(int) 【1 ... 】

        /// <summary>
        /// 作るアイテムのID
        /// </summary>
        public int makeItemId;

        /// <summary>
        /// 作るものが装備品かどうか
        /// </summary>
        public bool isEquip;

        /// <summary>
        /// 難易度
        /// 1:誰でも
        /// 2:鍛冶屋ランク２以降
        /// ３:鍛冶屋ランク３以降
        /// </summary>
        public int difficulty;

        /// <summary>
        /// 必要な鍛冶屋のランク
        /// </summary>
        public int needSmithRank;

        /// <summary>
        /// 生成時間(秒)
        /// </summary>
        public int time;

        /// <summary>
        /// 必要な素材の量
        /// </summary>
        public int[] materialNum;

        /// <summary>
        /// 必要な素材のID
        /// </summary>
        public int[] materialIngredientId;

        /// <summary>
        /// 説明
        /// </summary>
        public string description; // 説明(string)
        
    }

    /// <summary>
    /// Rows keep the order in which they are stored in the asset.
    /// </summary>
    public List<Param> param = new List<Param>();
}
