/*
 * Loads a GameLevel asset from Resources and clones each of its shapes into the scene. The
 * numbered form first records the level as the last one opened, then offsets the resource number
 * by world. For example, level 5 loads Level1005 underwater, Level2005 in space and Level4005 in
 * sQuest.
 */
using UnityEngine;

public class LevelLoader : Singleton<LevelLoader> {
    public static void LoadLevel(int levelNumber, LevelsWorlds world) {
        PlayerData.lastOpenedLevel.level = levelNumber;
        PlayerData.lastOpenedLevel.world = world;
        if (world == LevelsWorlds.underwater) levelNumber += 1000;
        if (world == LevelsWorlds.space) levelNumber += 2000;
        if (world == LevelsWorlds.sQuest) levelNumber += 4000;

        GameLevel gLevel = Resources.Load("Level" + levelNumber) as GameLevel;

        foreach (StaticShape shapeSrc in gLevel.levelShapes) {
            shapeSrc.Clone();
        }
    }

    /// <summary>
    /// Takes the resource name as given, with no world offset and no last-level bookkeeping.
    /// </summary>
    public static void LoadLevel(string levelname) {
        GameLevel gLevel = Resources.Load(levelname) as GameLevel;

        foreach (StaticShape shapeSrc in gLevel.levelShapes) {
            shapeSrc.Clone();
		}
	}
}
