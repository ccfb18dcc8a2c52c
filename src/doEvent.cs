/// <summary>
/// An enum with a single value, Normaaalll.
/// </summary>
public enum doEvent { Normaaalll }
