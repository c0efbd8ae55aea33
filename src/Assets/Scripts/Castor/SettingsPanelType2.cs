/*
 * Slides a settings panel horizontally between openPosition and closePosition with DOTween and
 * spins the settings button while the panel moves. isOpen is flipped right after a move starts, so
 * Update turns the button by -4 degrees per frame while opening and +4 while closing. The spin
 * stops when the tween's completion callback clears isMove.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanelType2 : Singleton<SettingsPanelType2>
{
	public float openPosition;
	public float closePosition;

	public RectTransform buttonSettings;
	public Selectable music;
	public Selectable sound;

	public Button playButton;

	bool isOpen;
	RectTransform rt;
	bool isMove;
	public float duration = 1f;

	void Move (float pos) {
		isMove = true;
		rt.DOAnchorPosX (pos, duration).OnComplete (() => {
			isMove = false;
		});
	}

	public void EnablePlayButton() {
		playButton.interactable = true;
		// Besides unlocking play, it records in GameController that a video has been recorded.
		GameController.haveRecordedVideo = true;
	}

	public void SwitchState ()
	{
		if (isOpen == true) {
			Move (closePosition);
		}
		else {
			Move (openPosition);
		}
		isOpen = !isOpen;
	}

	// Use this for initialization
	void Start ()
	{
		rt = GetComponent<RectTransform>();
		UpdatePanel();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isMove == true) {
			buttonSettings.Rotate (new Vector3(0f, 0f, isOpen == true ? -4 : 4));
		}
	}
	
	void UpdatePanel()
	{
		music.interactable = PlayerData.isMusik;
		sound.interactable = PlayerData.isSound;
	}

	public void OnMusic()
	{
		PlayerData.isMusik = !PlayerData.isMusik;
		SoundManager.instance.PlayMusik(PlayerData.isMusik);
		UpdatePanel();
	}
	
	public void OnSound()
	{
		PlayerData.isSound = !PlayerData.isSound;
		UpdatePanel();
	}
}
