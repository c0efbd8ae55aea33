/*
 * Pages a horizontal level list: SetPosition tweens content's x to -page × pageWidth and colours
 * the page dots.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScrollMenu : MonoBehaviour {
	public RectTransform content;
	public Image[] points;
	public Color pointActive = Color.white;
	public Color pointNotactive = Color.gray;
	public float pageWidth = 800f;
	public int levelsOnPage = 15;
	public float duration = 0.5f;

	public void SetPosition(int page) {
		content.DOAnchorPosX(-page * pageWidth, duration);
		UpdateButtons(page);
	}

	public void ShowLastOpenedLevel() {
		// Level 16 with 15 levels per page gives (16 - 1) / 15 = page 1; level 0 clamps to page 0.
		SetPosition(Mathf.Max(PlayerData.lastOpenedLevel.level - 1, 0) / levelsOnPage);
	}

	public void UpdateButtons(int page) {
		for(int i = 0; i < points.Length; i++) {
			points[i].color = i == page ? pointActive : pointNotactive;
		}
	}
}
