/*
 * Displays PlayerData.goldStars, first refreshed 0.01 seconds after Start; UpdateView can be
 * called again to refresh it.
 */
using UnityEngine;
using UnityEngine.UI;


public class GoldenStarsShow : Singleton<GoldenStarsShow> {

	Text text;

	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
		Invoke( "UpdateView",0.01f );
	}

	public void UpdateView() {
		text.text = PlayerData.goldStars.ToString();
	}
	
}
