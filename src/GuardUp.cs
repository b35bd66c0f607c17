/// <summary>
/// Marks a status effect that takes part of the next hit off once.
/// </summary>
public class GuardUp {
}
