/*
 * Creates active and passive skills by a linear search of the serialized skill rows for a matching
 * id. Each call constructs a new instance, and the result is null when no row has that id.
 */
using UnityEngine;


public class SkillDatabase : MonoBehaviour {

    [SerializeField]
    Entity_ActiveSkill activeEntity;
    [SerializeField]
    Entity_PassiveSkill passiveEntity;

    //idからアクティブスキルを生成
    public ActiveSkill GenerateActiveById(int id) {
        foreach (Entity_ActiveSkill.Param p in activeEntity.param) {
            if (p.id == id) {
                return new ActiveSkill(p);
            }
        }
        return null;
    }

    //idからパッシブスキルを生成
    public PassiveSkill GeneratePassiveById(int id) {
        foreach (Entity_PassiveSkill.Param p in passiveEntity.param) {
            if(p.id == id) {
                return new PassiveSkill(p);
            }
        }
        return null;
    }
}
