/*
 * Shows a localized message comparing the player's gold stars with the number needed, on Start and
 * on each enable. When needsStars is zero, the needed figure becomes the underwater unlock
 * threshold minus all stars earned.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoGoldsStarsMessage : MonoBehaviour {
	public int needsStars;
	void Start () {
		Show ();
	}
	
	void Show(){
	 	int cur = 0;
		int need = needsStars;
		if(needsStars == 0){
					need = WorldsSceneUI.instance.countStars2UnlockUnderwater;
					cur = PlayerData.AllPlayerStarsCount();
			}
		int gold = PlayerData.goldStars;
		Text t = GetComponent<Text>();
		t.text = Localizator.instance.GetText("Your do not have enought Gold Stars.")+" \r\n" 
			+ Localizator.instance.GetText("You have") +" "+ gold.ToString() +", "
			+ Localizator.instance.GetText("but need") +" " +(need - cur).ToString() +".";
	}

	void OnEnable(){
		Show();
	}

}
