/*
 * Numbers LevelsUI buttons from 1 across every child screen in hierarchy order; children without
 * LevelsUI are skipped without using up a number.
 */
using UnityEngine;

public class LevelsManager : MonoBehaviour {

	Transform screen;
	GameObject level;
	// Use this for initialization
	void Start () {
		int lvlNum = 1;
		for(int i = 0;i<transform.childCount;i++){
			screen = transform.GetChild(i);
			for(int j =0;j<screen.childCount;j++){
				level = screen.GetChild(j).gameObject;
				LevelsUI li = level.GetComponent<LevelsUI>();
				if(li != null){
					li.levelNumber = lvlNum;
					lvlNum++;
				}
			}
		}
	}
}
