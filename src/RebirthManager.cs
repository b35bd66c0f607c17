using UnityEngine;

/// <summary>
/// Rebirth skill points and the four levels they buy; each level is worth SHARE.
/// </summary>
public class RebirthManager : MonoBehaviour {
	public const double SHARE = 0.1;
	public enum Skill { LessSearchTime, LessMakeTime, QualityUp, ExpUp }

	[HideInInspector] public int remainSkillPoint;
	[HideInInspector] public int lessSearchTimeLvl;
	[HideInInspector] public int lessMakeTimeLvl;
	[HideInInspector] public int qualityUpLvl;
	[HideInInspector] public int expUpLvl;

	public double GetExpUp() {
		return expUpLvl * SHARE;
	}

	/// <summary>
	/// Spends one point on a level; refused with a notice when none is left.
	/// </summary>
	public bool UsePoint(Skill skill) {
		if (remainSkillPoint <= 0) {
			GameManager.instance.NortificationCommon("転生ポイントが足りません");
			return false;
		}
		remainSkillPoint--;
		switch (skill) {
			case Skill.LessSearchTime: lessSearchTimeLvl++; break;
			case Skill.LessMakeTime: lessMakeTimeLvl++; break;
			case Skill.QualityUp: qualityUpLvl++; break;
			default: expUpLvl++; break;
		}
		GameManager.instance.Save();
		return true;
	}
}
