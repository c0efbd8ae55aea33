/*
 * Hides the dialog and opens the link at the given index.
 */
using UnityEngine;

public class MoreGamesDialog : MonoBehaviour {
	public string [] gameURLs;
	public void OnButtonInstall(int gameIndex){
		gameObject.SetActive(false);
		Application.OpenURL(gameURLs[gameIndex]);
	}
}
