/*
 * Spawns rows times columns copies of LevelIco in a grid, starting at firstPosition and moving
 * right by step.x and down by step.y. With the defaults, 15 icons are placed, the last at
 * firstPosition plus (6,-4).
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsPack : MonoBehaviour {
	public GameObject LevelIco;
	public Vector2 firstPosition;
	public int rows = 3;
	public int columns = 5;

	public Vector2 step = new Vector2(1.5f,2);

	// Use this for initialization
	void Start () {
		Vector2 pos = firstPosition;
		for (int i = 0; i < rows; i++) {
			pos.x = firstPosition.x;
			for (int j = 0; j < columns; j++) {
				GameObject go = (GameObject)GameObject.Instantiate (LevelIco,pos,LevelIco.transform.rotation);
				pos.x += step.x;
			}
			pos.y -= step.y;
		}
	}
}
