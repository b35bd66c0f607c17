/*
 * Holds level rows as a Unity asset list, each row pairing a level number with the experience
 * needed to reach it, plus a row id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Entity_Level : ScriptableObject
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// レベルアップID
        /// </summary>
        public int id;            

        /// <summary>
        /// レベリング段階
        /// </summary>
        public int level;       

        /// <summary>
        /// そのレベルになるのに必要な経験値
        /// </summary>
        public int exp; 
        
    }

    public List<Param> param = new List<Param>();
}
