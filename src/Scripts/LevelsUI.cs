/*
 * Level-select button for one world. Start draws it from PlayerData for its world and levelNumber:
 * lock icon, done icon, star count and whether it can be clicked. It then subscribes to
 * eOnUpdateLevelIco so it redraws when the event names its number while its world is current.
 * OnLevel stores the chosen level and world in GameController and loads that world's scene, or
 * raises eOnClickLockedLevel for a closed level. OnDestroy removes the subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelsUI : MonoBehaviour {
	public static string eOnClickLockedLevel = "eOnClickLockedLevel";
	public static string eOnUpdateLevelIco = "eOnUpdateLevelIco";

	public LevelsWorlds world;
	public GameObject lockIco;
	public GameObject doneIco;
	public GameObject stars;
	/// <summary>
	/// Index into the chosen world's levels data, used both for display and for loading.
	/// </summary>
	public int levelNumber = 1;

	/// <summary>
	/// Stars appear only when the count is above zero; a zero count leaves the stars object as it
	/// was.
	/// </summary>
	void ShowStars(){
		if(world == LevelsWorlds.normal && stars != null && PlayerData.levelsData[levelNumber].stars > 0){
			stars.SetActive(true);
			stars.GetComponentInChildren<Text>().text = PlayerData.levelsData[levelNumber].stars.ToString();
		}
		if(world == LevelsWorlds.underwater && stars != null && PlayerData.underwaterLevelsData[levelNumber].stars > 0){
			stars.SetActive(true);
			stars.GetComponentInChildren<Text>().text = PlayerData.underwaterLevelsData[levelNumber].stars.ToString();
		}
		if(world == LevelsWorlds.space && stars != null && PlayerData.spaceLevelsData[levelNumber].stars > 0){
			stars.SetActive(true);
			stars.GetComponentInChildren<Text>().text = PlayerData.spaceLevelsData[levelNumber].stars.ToString();
		}
		if(world == LevelsWorlds.sQuest && stars != null && PlayerData.sQuestLevelsData[levelNumber].stars > 0){
			stars.SetActive(true);
			stars.GetComponentInChildren<Text>().text = PlayerData.sQuestLevelsData[levelNumber].stars.ToString();
		}
	}

	void UpdateView(){
		Selectable selectable = GetComponent<Selectable>();
		GetComponentInChildren<Text>().text = levelNumber.ToString();
		// Defaults to close, so a world value matching none of the branches shows a locked,
		// unclickable button.
		LevelAccessType tempAccess = LevelAccessType.close;
		if(world == LevelsWorlds.normal){
			// Loads saved data on first use if it has not been loaded yet.
			if(PlayerData.levelsData == null) PlayerData.LoadData();
			tempAccess = PlayerData.levelsData[levelNumber].access;
		}
		if(world == LevelsWorlds.underwater){
			if(PlayerData.underwaterLevelsData == null) PlayerData.LoadData();
			tempAccess = PlayerData.underwaterLevelsData[levelNumber].access;
		}
		if(world == LevelsWorlds.space){
			if(PlayerData.spaceLevelsData == null) PlayerData.LoadData();
			tempAccess = PlayerData.spaceLevelsData[levelNumber].access;
		}
		if(world == LevelsWorlds.sQuest){
			if(PlayerData.sQuestLevelsData == null) PlayerData.LoadData();
			tempAccess = PlayerData.sQuestLevelsData[levelNumber].access;
		}
		switch(tempAccess){
		case LevelAccessType.open:
			lockIco.SetActive(false);
			doneIco.SetActive(false);
			selectable.interactable = true;
			break;
		case LevelAccessType.close:
			lockIco.SetActive(true);
			doneIco.SetActive(false);
			selectable.interactable = false;
			break;
		// Only finished levels show their star count.
		case LevelAccessType.done:
			lockIco.SetActive(false);
			doneIco.SetActive(true);
			ShowStars();
			selectable.interactable = true;
			break;
		}
	}

	/// <summary>
	/// The argument must be a boxed int, or the cast throws; the world filter keeps buttons of
	/// other worlds from redrawing.
	/// </summary>
	void OnUpdate(object arg){
		int num = (int)arg;
		if(num == levelNumber && world == GameController.curWorld){
			UpdateView();
		}
	}

	void Start () {
		UpdateView();
		EventManager.Subscribe(eOnUpdateLevelIco,OnUpdate);
	}

	public void OnLevel(){
		Debug.Log("OnLevel");
		// Relies on the data UpdateView loaded at Start, since there is no null check here.
		if(world == LevelsWorlds.normal){
			if(PlayerData.levelsData[levelNumber].access != LevelAccessType.close){
				GameController.curLevel = levelNumber;
				GameController.isTestMode = false;
				// Picking level 6 of the normal world also sets HelpShiftControl.isShow to false.
				if(levelNumber == 6){
					HelpShiftControl.isShow = false;
				}
				SceneManager.LoadScene("GameLevelScene");
				GameController.curWorld = world;
				SoundManager.PlaySound(SoundManager.buttonClick);
			}else{
				// A locked level raises the event with its number instead of loading.
				EventManager.SetEvent(eOnClickLockedLevel,levelNumber);
			}
		}
		if(world == LevelsWorlds.underwater){
			if(PlayerData.underwaterLevelsData[levelNumber].access != LevelAccessType.close){
				GameController.curLevel = levelNumber;
				GameController.isTestMode = false;
				GameController.curWorld = world;
				SceneManager.LoadScene("UnderwaterScene");
				SoundManager.PlaySound(SoundManager.buttonClick);
		}else{
				EventManager.SetEvent(eOnClickLockedLevel,levelNumber);
			}
		}
		if(world == LevelsWorlds.space){
			if(PlayerData.spaceLevelsData[levelNumber].access != LevelAccessType.close){
				GameController.curLevel = levelNumber;
				GameController.isTestMode = false;
				GameController.curWorld = world;
				SceneManager.LoadScene("SpaceScene");
				SoundManager.PlaySound(SoundManager.buttonClick);
		}else{
				EventManager.SetEvent(eOnClickLockedLevel,levelNumber);
			}
		}
		if(world == LevelsWorlds.sQuest){
			if(PlayerData.sQuestLevelsData[levelNumber].access != LevelAccessType.close){
				GameController.curLevel = levelNumber;
				GameController.isTestMode = false;
				GameController.curWorld = world;
				SceneManager.LoadScene("QuestOnTheGround");
				SoundManager.PlaySound(SoundManager.buttonClick);
		}else{
				EventManager.SetEvent(eOnClickLockedLevel,levelNumber);
			}
		}

	}

	/// <summary>
	/// Unsubscribing stops the event manager from calling back into a destroyed button.
	/// </summary>
	void OnDestroy(){
		EventManager.Unsubscribe(eOnUpdateLevelIco,OnUpdate);
	}

}
