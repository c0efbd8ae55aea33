/*
 * Shows or hides the save dialog with a half-second fader tween, locking line-drawing input while
 * it is open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DiskDialog : Singleton<DiskDialog> {

	public GameObject dialog;
	public Image fader;
	public Button load;
	
	public void Show (bool isShow) {
		Singleton<DrawLineManager>.instance.lockInput = isShow;
		dialog.SetActive (isShow);
		fader.raycastTarget = isShow;
		fader.DOFade (isShow ? 0.8f : 0f, 0.5f);
		if (isShow) {
			// Load is enabled only when a long-level save exists for the current level, because
			// LoadLongLevel returns string.Empty for a missing key.
			load.interactable = PlayerData.LoadLongLevel( GameController.curLevel ) != string.Empty;
		}
	}

}
