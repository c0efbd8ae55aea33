/*
 * Pops up one digit by scaling its Text from 0.1 to full size over one second, then hides it and
 * raises eOnEndShow with that digit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class EndGameCounter : Singleton<EndGameCounter> {
	public static string eOnEndShow = "eOnEndShow";
	Text text;
	RectTransform rt;
	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
		rt = GetComponent<RectTransform> ();
		// Stays hidden until the first ShowDigit call.
		text.enabled = false;
	}
	
	public void ShowDigit (int i) {
		text.text = i.ToString();
		rt.localScale = new Vector3(0.1f, 0.1f, 1f);
		text.enabled = true;
		rt.DOScale (new Vector3(1f, 1f, 1f), 1f).OnComplete (() => {
			text.enabled = false;
			EventManager.SetEvent(eOnEndShow, i);
		});
	}
}
