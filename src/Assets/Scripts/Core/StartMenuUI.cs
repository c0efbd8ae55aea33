/*
 * Start menu. It loads player data if it is not loaded yet, then shows the music and sound
 * settings by making each button interactable only while its option is on. Each toggle flips the
 * stored flag and refreshes its button, and the music toggle also switches playback at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartMenuUI : Singleton<StartMenuUI> {

	public Selectable buttonMusik;
	public Selectable buttonSound;

	public GameObject creditsDialog;

	void OnDataLoaded(object arg)
	{
		UpdateView();
	}

	public void OnResetAllData()
	{
		// Deletes all saved PlayerPrefs keys.
		PlayerPrefs.DeleteAll();
	}

	void UpdateView()
	{
		buttonMusik.interactable = PlayerData.isMusik;
		buttonSound	.interactable = PlayerData.isSound;
	}

	public void OnButtonPlay()
	{
		AdsManager.Login(transform.name);
		AdsManager.OnStartButton();
		SceneManager.LoadScene("WorldsScene");	
		SoundManager.PlaySound(SoundManager.buttonClick);
	}

	// Use this for initialization
	void Start () {
		if(PlayerData.levelsData == null)
		{
			PlayerData.LoadData();
		}
		UpdateView ();
	}
	
	public void OnSoundButton()
	{
		PlayerData.isSound = !PlayerData.isSound;
		buttonSound.interactable = PlayerData.isSound;
	}

	public void OnMusikButton()
	{
		PlayerData.isMusik = !PlayerData.isMusik;
		buttonMusik.interactable = PlayerData.isMusik;
		SoundManager.instance.PlayMusik(PlayerData.isMusik);
	}

	public void OnIcoButton()
	{
	}

	public void OnCreditsDialog(bool isActive)
	{
		creditsDialog.SetActive(isActive);
	}

}
