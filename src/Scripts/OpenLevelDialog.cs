/*
 * On each enable, the gold-star button is interactable only while at least one gold star is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenLevelDialog : MonoBehaviour {
	public Button byGoldStarButton;
	public Button byVideoButton;

	void OnEnable(){
		byGoldStarButton.interactable = PlayerData.goldStars >= 1;
	}
}
