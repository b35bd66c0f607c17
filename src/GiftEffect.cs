/// <summary>
/// A skill's gift: a status effect handed to the targets after the hits.
/// </summary>
public class GiftEffect {
	public StatusEffect effect;
}
