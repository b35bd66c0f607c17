using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Place definitions. Normal, hard and hell each have their own enemy array and boss ID.
/// ingredientId and materialAppearRank are arrays that list ingredients and the exploration levels
/// at which they appear.
/// </summary>
public class Entity_Place : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// 場所ID
        /// </summary>
        public int id;

        /// <summary>
        /// 場所の名前
        /// </summary>
        public string name;

        /// <summary>
        /// 難易度
        /// </summary>
        public int difficulty;

        /// <summary>
        /// 場所画像のファイル名
        /// </summary>
        public string image;

        /// <summary>
        /// 必要な開放場所ID
        /// </summary>
        public int openPlaceId;

        /// <summary>
        /// 必要なレベル量
        /// </summary>
        public int openRank;

        /// <summary>
        /// 必要な鍛冶屋レベル量
        /// </summary>
        public int blacksmithRank;

        /// <summary>
        /// BGM
        /// </summary>
        public string bgm;

        /// <summary>
        /// 獲得できる素材
        /// </summary>
        public int[] ingredientId;

        /// <summary>
        /// 素材が出現するために必要な開拓レベル
        /// </summary>
        public int[] materialAppearRank;

        /// <summary>
        /// 出現する敵の配列
        /// </summary>
        public int[] enemyIdNormal;

        /// <summary>
        /// ボスのid
        /// </summary>
        public int enemyNormalBossId;

        /// <summary>
        /// 出現する敵の配列(上級編)
        /// </summary>
        public int[] enemyIdHard;

        /// <summary>
        /// ボスのid(上級編)
        /// </summary>
        public int enemyHardBossId;

        /// <summary>
        /// 出現する敵の配列(地獄編)
        /// </summary>
        public int[] enemyIdHell;

        /// <summary>
        /// ボスのid(地獄編)
        /// </summary>
        public int enemyHellBossId;

        /// <summary>
        /// 冒険の長さ
        /// </summary>
        public int length;

        /// <summary>
        /// 採取可能か
        /// </summary>
        public bool canCollect;
    }

    /// <summary>
    /// Rows keep the order in which they are stored in the asset.
    /// </summary>
    public List<Param> param = new List<Param>();
}
