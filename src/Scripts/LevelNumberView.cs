/*
 * Shows GameController.curLevel in this object's Text when it starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNumberView : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Text t = GetComponent<Text>();
		t.text = GameController.curLevel.ToString();
	}
}
