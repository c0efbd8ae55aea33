/// <summary>
/// simple, normal and ground all share 0; underwater 1, space 2, sQuest 3.
/// </summary>
public enum LevelsWorlds {
	simple = 0,
	normal = 0,
	ground = 0,
	underwater,
	space,
	sQuest
}
