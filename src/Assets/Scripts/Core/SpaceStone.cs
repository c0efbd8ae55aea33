/*
 * Spins the object about its z axis by one degree each frame, so its speed follows the frame rate.
 */
using UnityEngine;

public class SpaceStone : MonoBehaviour {

	Quaternion rightTurn;

	void Start()
	{
		rightTurn = Quaternion.Euler(0, 0, 1);
	}

	void Update()
	{
		transform.rotation *= rightTurn;
	}
}
