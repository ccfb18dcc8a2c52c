/// <summary>
/// One value per tag the scenes use; each name is the tag itself.
/// </summary>
public enum Tagg { Untagged, Player, GameController, Ground, Respawn, Box, Loot, Weapon, Stone, Goal1, Goal2, but, @out }
