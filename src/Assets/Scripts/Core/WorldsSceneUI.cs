/*
 * Handles a world button: stores the world in GameController.curWorld, plays a click, then loads
 * the underwater or space scene, or LevelsScene for any other value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WorldsSceneUI : Singleton<WorldsSceneUI> {

	public int countStars2UnlockUnderwater = 50;

	public void OnWorldButton(int world)
	{
		GameController.curWorld = (LevelsWorlds)world;
		SoundManager.PlaySound(SoundManager.buttonClick);

		if(GameController.curWorld == LevelsWorlds.underwater)
		{
			SceneManager.LoadScene("UnderwaterLevelsScene");
		}
		else if(GameController.curWorld == LevelsWorlds.space)
		{
			SceneManager.LoadScene("SpaceLevelsScene");
		}
		else
		{
			SceneManager.LoadScene("LevelsScene");
		}
	}
}
