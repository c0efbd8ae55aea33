/*
 * Runs the gold-star unlock flow on the level-select screen, plus home and back navigation. A
 * click on a locked level arrives as an event carrying its index, which is remembered. The
 * use-stars button then either spends the cost and opens that level in the current world, or shows
 * a not-enough dialog that offers the shop. Escape loads the worlds scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelsUIHandle : Singleton<LevelsUIHandle> {
	public int startsFoкUnlock = 1;
	int unlockLevel;
	
	void Start () {		
		// Paired with the unsubscribe in OnDestroy so the event never calls back into a destroyed
		// handler.
		EventManager.Subscribe(LevelsUI.eOnClickLockedLevel,OnClickLockedLevel);
	}

	void OnDestroy(){
		EventManager.Unsubscribe(LevelsUI.eOnClickLockedLevel,OnClickLockedLevel);
	}
	
	void OnClickLockedLevel(object arg){
		// The event argument must be a boxed int. It picks the entry that UnlockLevel opens in the
		// current world's level array.
		unlockLevel = (int)arg;
	}

	public void OnButtonUseGoldStars(){
		if(PlayerData.goldStars >= startsFoкUnlock){
			// The dialog closes first, then OnUnlock checks the balance again before deducting it.
			PurchaseUI.instance.Disable();
			OnUnlock();
		}else{
			string msg =Localizator.instance.GetText("Your do not have enought");
			if(msg != null){
				// The text gets the current balance for &1 and the cost for &2. For example, a
				// player with 0 stars and the default cost of 1 sees 0 and 1.
				msg = msg.Replace("&1",PlayerData.goldStars.ToString());
				msg = msg.Replace("&2",startsFoкUnlock.ToString());
			}
			PurchaseUI.instance.ShowDialog(msg, 
			                               Localizator.instance.GetText("Ok"),
			                               Localizator.instance.GetText("Buy"),OnButtonBuyGoldStars);
		}
	}
	
	void OnButtonBuyGoldStars(){
		PurchaseUI.instance.OpenShop();
	}

	public void OnUnlock() {
		if(PlayerData.goldStars >= startsFoкUnlock){
			PlayerData.goldStars-= startsFoкUnlock;
			UnlockLevel();
		}
	}
	
	void UnlockLevel(){
		// An index past the end of the current world's array unlocks nothing and sends no
		// icon-update event.
		if(GameController.curWorld == LevelsWorlds.normal && unlockLevel<PlayerData.levelsData.Length){
			PlayerData.levelsData[unlockLevel].access = LevelAccessType.open;
			EventManager.SetEvent(LevelsUI.eOnUpdateLevelIco,unlockLevel);
		}
		if(GameController.curWorld == LevelsWorlds.underwater && unlockLevel<PlayerData.underwaterLevelsData.Length){
			PlayerData.underwaterLevelsData[unlockLevel].access = LevelAccessType.open;
			EventManager.SetEvent(LevelsUI.eOnUpdateLevelIco,unlockLevel);
		}
		if(GameController.curWorld == LevelsWorlds.space && unlockLevel<PlayerData.spaceLevelsData.Length){
			PlayerData.spaceLevelsData[unlockLevel].access = LevelAccessType.open;
			EventManager.SetEvent(LevelsUI.eOnUpdateLevelIco,unlockLevel);
		}
		if(GameController.curWorld == LevelsWorlds.sQuest && unlockLevel<PlayerData.sQuestLevelsData.Length){
			PlayerData.sQuestLevelsData[unlockLevel].access = LevelAccessType.open;
			EventManager.SetEvent(LevelsUI.eOnUpdateLevelIco,unlockLevel);
		}

	}
	
	public void OnButtonHome(){
		SceneManager.LoadScene("StartScene");
		SoundManager.PlaySound(SoundManager.buttonClick);
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			SceneManager.LoadScene("WorldsScene");
		}
	}

}
