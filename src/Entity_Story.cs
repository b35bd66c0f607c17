using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Story events, grouped by chapter and linked to a character.
/// </summary>
public class Entity_Story : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// イベントID
        /// </summary>
        public int id;            // id(int) 【1 ... 】

        /// <summary>
        /// イベントが属している章
        /// </summary>
        public int chapterId;     // 章ID(int) 【1 ... 】

        /// <summary>
        ///イベントに登場する人物
        /// </summary>
        public int characterId;

        public string prot;
        
    }

    /// <summary>
    /// Rows keep the order in which they are stored in the asset.
    /// </summary>
    public List<Param> param = new List<Param>();
}
