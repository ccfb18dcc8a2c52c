/// <summary>
/// Sound kinds, in the order of Sonman.All.
/// </summary>
public enum Sonnore { none, atk, hit, bonus, click, boost }
