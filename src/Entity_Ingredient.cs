using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Ingredient definitions. When adventureOnly is true, the ingredient is marked as obtainable only
/// on adventures.
/// </summary>
public class Entity_Ingredient : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// id
        /// </summary>
        public int id;
        
        /// <summary>
        /// 名前
        /// </summary>
        public string name;

        /// <summary>
        /// アイコンの画像名
        /// </summary>
        public string image;

        /// <summary>
        /// レアリティ
        /// </summary>
        public int rarity;

        /// <summary>
        /// 冒険限定の素材かどうか
        /// </summary>
        public bool adventureOnly;
    }

    /// <summary>
    /// Rows keep the order in which they are stored in the asset.
    /// </summary>
    public List<Param> param = new List<Param>();
}
