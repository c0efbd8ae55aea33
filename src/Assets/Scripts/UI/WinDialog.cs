/*
 * Win screen. Each time it starts or is enabled, it fades its background to 0.95 alpha over 0.3
 * seconds and shows the current level number. ShowStars then reveals the earned stars one by one,
 * each with a sound.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Empty marker component.
/// </summary>
public class WinDialogPlayButton : MonoBehaviour
{
	
}
public class WinDialog : Singleton<WinDialog> {

	Image background;
	public Text levelNumber;

	// Use this for initialization
	void Start () {
		background = GetComponent<Image>();
		if(background)
		{
			background.DOFade(0.95f, 0.3f);
		}
		if(levelNumber)
		{
			levelNumber.text = GameController.curLevel.ToString();
		}
	}

	void OnEnable()
	{
		if(background)
		{
			background.DOFade(0.95f, 0.3f);
		}
		if(levelNumber)
		{
			levelNumber.text = GameController.curLevel.ToString();
		}
	}

	public GameObject stars;
	public float stepEnableStar = 1f;

	IEnumerator coShowStars(int count)
	{
		// Quest levels count a number up every 0.2 seconds. Other worlds enable the first count
		// GameStar children, one per stepEnableStar seconds, so count must not exceed how many
		// there are.
		if(GameController.curWorld == LevelsWorlds.sQuest)
		{
			Text sText = stars.GetComponent<Text>();
			for(int i=1; i<= count; i++)
			{
				sText.text = i.ToString();
				SoundManager.PlaySound(SoundManager.newStar);
				yield return new WaitForSeconds(0.2f);
			}
		}
		else
		{
			GameStar[] starsArray = stars.transform.GetComponentsInChildren<GameStar>();
			for(int i=0; i<count; i++)
			{
				SoundManager.PlaySound(SoundManager.newStar);
				starsArray[i].EnableStar();
				yield return new WaitForSeconds(stepEnableStar);
			}
		}
	}

	public void ShowStars(int count)
	{
		StartCoroutine(coShowStars(count));
	}
}
