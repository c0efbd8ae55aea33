/*
 * Fills its Text with the localized requirement message each time it is shown. &1 is the star cost
 * of the underwater world and &2 the stars still missing: a cost of 30 with 12 stars owned gives
 * 18.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsCountMsg : MonoBehaviour {

	void Start()
	{
		Show();
	}

	void Show()
	{
		int costOf = WorldsSceneUI.instance.countStars2UnlockUnderwater;
		int current = PlayerData.AllPlayerStarsCount();

		Text t = GetComponent<Text>();
		t.text = Localizator.instance.GetText("Your should have at least").Replace("&1", costOf.ToString()).Replace("&2", (costOf - current).ToString());
	}

	void OnEnable()
	{
		Show();
	}
}
