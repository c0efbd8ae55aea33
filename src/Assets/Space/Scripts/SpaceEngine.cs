/*
 * Shows or hides an engine's flame and turns the engine to face a given direction.
 */
using UnityEngine;

public class SpaceEngine : MonoBehaviour {

	public GameObject engineTarget;
	public GameObject fire;

	public void EngineEnable(bool isEnable)
	{
		fire.SetActive(isEnable);
	}

	public void SetDirection(Vector2 direction)
	{
		if(direction != Vector2.zero)
		{
			engineTarget.transform.position = transform.position + (Vector3)direction;
			
			float angle = 0;
			
			Vector3 localPos = transform.InverseTransformPoint(engineTarget.transform.position);
			
			// Atan2(x, y) is the angle from local up, and rotating by its negative turns up toward
			// the target; a target to the local right gives 90 and a -90 turn. A zero direction
			// keeps the current rotation.
			angle = Mathf.Atan2(localPos.x, localPos.y) * Mathf.Rad2Deg;
			
			transform.Rotate(0, 0, -angle);
		}
	}
}
