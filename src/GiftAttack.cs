/// <summary>
/// A skill's gift: a follow-up attack with another skill on the same targets.
/// </summary>
public class GiftAttack {
	public ActiveSkill skill;
}
