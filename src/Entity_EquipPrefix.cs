using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Name table with a rarity tier for each entry.
/// </summary>
public class Entity_EquipPrefix : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// id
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
    }

    /// <summary>
    /// Rows keep the order in which they are stored in the asset.
    /// </summary>
    public List<Param> param = new List<Param>();
}
