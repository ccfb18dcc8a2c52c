/// <summary>
/// A second sound-kind enum with four values, apart from Sonnore.
/// </summary>
public enum sonone { click, buy, buynot, money }
