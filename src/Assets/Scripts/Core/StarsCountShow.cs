/*
 * Shows the total stars earned in the chosen world, summed from that world's level records on
 * Start and on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsCountShow : MonoBehaviour {

	public LevelsWorlds world;

	void Show()
	{
		Text t = GetComponentInChildren<Text>();

		// A world other than simple, underwater or space matches no branch and shows 0.
		int count = 0;

		if(world == LevelsWorlds.simple)
		{
			for(int i =0; i< PlayerData.levelsData.Length; i++)
			{
				count += PlayerData.levelsData[i].stars;
			}
		}

		if(world == LevelsWorlds.underwater)
		{
			for(int i =0; i< PlayerData.underwaterLevelsData.Length; i++)
			{
				count += PlayerData.underwaterLevelsData[i].stars;
			}
		}
		if(world == LevelsWorlds.space)
		{
			for(int i =0; i< PlayerData.spaceLevelsData.Length; i++)
			{
				count += PlayerData.spaceLevelsData[i].stars;
			}
		}

		t.text = count.ToString();
	}

	// Use this for initialization
	void Start () {
		Show();
	}

	void OnEnable()
	{
		Show();
	}
}
