/*
 * Numbers the child LevelsUI buttons consecutively starting at from; each child is expected to
 * carry a LevelsUI.
 */
using UnityEngine;

public class LevelsScreen : MonoBehaviour {
	public int from = 1;
	// Use this for initialization
	void Start () {
		for(int i=0;i<transform.childCount;i++){
			transform.GetChild(i).GetComponent<LevelsUI>().levelNumber = i+from;
		}
	}

}
