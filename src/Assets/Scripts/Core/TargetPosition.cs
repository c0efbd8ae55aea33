/*
 * Marks a goal spot and reports when the cargo enters or leaves it. Each frame it compares the
 * cargo's x and y with the position saved at Start. The trigger flag makes each crossing raise
 * exactly one event and swap the dot colour once.
 */
using UnityEngine;

public class TargetPosition : MonoBehaviour {

	public static string eOnTarget = "OnTarget";
	public static string eOnDropTarget = "OnDropTarget";

	public float estimate = 0.2f;

	public SpriteRenderer dotedView;

	public Color colorOnTarget;
	Color colorStart;

	public Transform target;

	Vector3 myPosition;

	bool trigger = false;

	void Start()
	{
		// Saved once, so moving this object later does not move the goal zone.
		myPosition = transform.position;
		colorStart = dotedView.color;
	}

	void Update()
	{
		if(target == null)
		{
			if(GameController.instance == null)
				return;

			GameObject go = GameController.instance.cargo;
			if(go != null)
			{
				target = go.transform;
			}
			else
			{
				return;
			}
		}

		Vector3 relativ = new Vector3();
		relativ.x = target.position.x - myPosition.x;
		relativ.y = target.position.y - myPosition.y;

		// Inside means both axes are strictly under estimate: with 0.2, an offset of (0.1, 0.15)
		// is on target and (0.25, 0) is not.
		if(Mathf.Abs(relativ.x) < estimate && Mathf.Abs(relativ.y) < estimate)
		{
			if(!trigger)
			{
				EventManager.SetEvent(eOnTarget, null);
				dotedView.color = colorOnTarget;
				trigger = true;
			}
		}
		if(Mathf.Abs(relativ.x) >= estimate || Mathf.Abs(relativ.y) >= estimate)
		{
			if(trigger)
			{
				trigger = false;
				dotedView.color = colorStart;
				EventManager.SetEvent(eOnDropTarget, null);
			}
		}
	}



}
