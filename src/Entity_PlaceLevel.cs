using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Exploration level thresholds for each place, keyed by placeId and level.
/// </summary>
public class Entity_PlaceLevel : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// 冒険レベルアップID
        /// </summary>
        public int id;            // id(int) 【1 ... 】

        /// <summary>
        /// 対象となる場所
        /// </summary>
        public int placeId;

        /// <summary>
        /// 冒険が解放された段階
        /// </summary>
        public int level;

        /// <summary>
        /// そのレベルになるのに必要な経験値
        /// </summary>
        public int exp; // 経験値(int)
        
    }

    /// <summary>
    /// Rows keep the order in which they are stored in the asset.
    /// </summary>
    public List<Param> param = new List<Param>();
}
