using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds blueprints from their table.
/// </summary>
public class BlueprintDatabase : MonoBehaviour {

    [SerializeField]
    Entity_Blueprint blueprintEntity;

    //ブループリントを生成
    public List<Blueprint> GenerateAll(List<BlueprintSavedata> bs) {
        List<Blueprint> list = new List<Blueprint>();
        foreach (Entity_Blueprint.Param p in blueprintEntity.param) {
            Blueprint temp = new Blueprint(p);
            if (bs != null) {
                // Blueprints with no saved entry keep their fresh state; a null list restores
                // nothing.
                BlueprintSavedata savedata = bs.FirstOrDefault(b => b.id == p.id);
                if (savedata != null) {
                    temp.EXP = savedata.exp;
                }
            }
            list.Add(temp);
        }
        return list;
    }
}
