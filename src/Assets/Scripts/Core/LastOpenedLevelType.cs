/// <summary>
/// Pairs a level number with the world it belongs to.
/// </summary>
public struct LastOpenedLevelType {
	public int level;
	public LevelsWorlds world;
}
