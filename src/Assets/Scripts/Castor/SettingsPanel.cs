/*
 * Drives a settings panel whose open state lives in the Animator's open bool, mirrored into
 * GameController.isSettingsOpen. OnSettings toggles the state and Close clears it, and both lock
 * or unlock panelButtons to match; Open sets the state without touching them. The music and sound
 * handlers flip PlayerData flags and refresh the controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : Singleton<SettingsPanel> {
	public Selectable music;
	public Selectable sound;
	Animator animator;
    public GameObject help;

	public Button playButton;
	public Button [] panelButtons;

	void LockPanelButtons (bool isLock) {
		if (panelButtons != null) {
			foreach (Button b in panelButtons) {
				b.interactable = !isLock;
			}
		}
	}

	public bool isOpen () {
		return (animator.GetBool ("open"));
	}
	
	public void OnSettings () {
		bool open = !animator.GetBool ("open");
		Singleton<GameController>.instance.isSettingsOpen = open;
		animator.SetBool("open", open);
		LockPanelButtons(open);
	}

	public void Close () {
		bool open = false;
		Singleton<GameController>.instance.isSettingsOpen = open;
		animator.SetBool("open", open);
		LockPanelButtons(open);
	}

	public void EnablePlayButton() {
		playButton.interactable = true;
	}

	public void Open () {
		bool open = true;
		Singleton<GameController>.instance.isSettingsOpen = open;
		animator.SetBool("open", open);
	}

	void UpdatePanel () {
		music.interactable  = PlayerData.isMusik;
		sound.interactable = PlayerData.isSound;
        if (help != null) {
            // Help stays hidden below level 3 of the simple world and is shown everywhere else.
            if (GameController.curLevel < 3 && GameController.curWorld == LevelsWorlds.simple) {
                help.SetActive (false);
            }
            else {
                help.SetActive (true);
            }
        }
	}

	public void OnMusic() {
		PlayerData.isMusik = !PlayerData.isMusik;
		SoundManager.instance.PlayMusik(PlayerData.isMusik);
		UpdatePanel ();
	}
	
	public void OnSound() {
		PlayerData.isSound = !PlayerData.isSound;
		UpdatePanel ();
	}

	// Use this for initialization
	void Start () {
		UpdatePanel ();
		
		// Copies the Animator's initial state into GameController; isOpen, OnSettings, Close and
		// Open all rely on the animator fetched here.
		animator = GetComponent<Animator>();
        if ((animator != null) && (Singleton<GameController>.instance != null)) {
            Singleton<GameController>.instance.isSettingsOpen = animator.GetBool("open");
        }
	}
}
