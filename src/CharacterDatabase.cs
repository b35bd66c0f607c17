using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds players and enemies from their tables and answers level queries.
/// </summary>
public class CharacterDatabase : MonoBehaviour {

    [SerializeField]
    Entity_Player playerEntity;
    [SerializeField]
    Entity_Enemy enemyEntity;
    [SerializeField]
    Entity_Level levelEntity;

    public List<Player> GenerateAllPlayers() {
        return playerEntity.param.Select(p => new Player(p)).ToList();
    }

    //idからプレイヤーを生成
    public Player GeneratePlayerById(int id) {
        Entity_Player.Param p = GeneratePlayerParamById(id);
        return p == null ? null : new Player(p);
    }

    public Entity_Player.Param GeneratePlayerParamById(int id) {
        return playerEntity.param.FirstOrDefault(p => p.id == id);
    }

    //idから敵を生成
    public Enemy GenerateEnemyById(int id) {
        foreach (Entity_Enemy.Param p in enemyEntity.param) {
            if (p.id == id) {
                return new Enemy(p);
            }
        }
        return null;
    }

    //EXPからLevelを返す
    public int GetLevel(int exp) {
        // The highest level whose threshold is reached; -1 when no row fits.
        Entity_Level.Param level = levelEntity.param.Where(l => l.exp <= exp).OrderByDescending(l => l.level).FirstOrDefault();
        return level == null ? -1 : level.level;
    }
}
