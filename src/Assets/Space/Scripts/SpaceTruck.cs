/*
 * Moves the space truck in response to SpaceControll's events. Each update event pushes the body
 * with the control vector as a force, turns every engine toward it and lights the flames when its
 * length exceeds 0.2. The stop event starts braking, and a start event cancels the braking by
 * stopping all coroutines.
 */
using UnityEngine;
using System.Collections;

public class SpaceTruck : Singleton<SpaceTruck> {

	public GameObject engine;
	public GameObject engineTarget;
	public GameObject fire;

	public SpaceEngine[] engines;

	Rigidbody2D rb;

	public float impulse = 10;

	/// <summary>
	/// Adds impulse times a unit vector for the given direction; any other value adds no force.
	/// </summary>
	public void TruckMove(DurectionTruck dir)
	{
		Debug.Log("Set impulse " + dir.ToString());
		Vector2 dirv = Vector2.zero;
		switch(dir)
		{
			case DurectionTruck.up: dirv = Vector3.up;
				break;
			case DurectionTruck.down: dirv = Vector3.down;
				break;
			case DurectionTruck.left: dirv = Vector3.left;
				break;
			case DurectionTruck.right: dirv = Vector3.right;
				break;
		}
		rb.AddForce(dirv * impulse);
	}

	void OnStartControll(object arg)
	{
		StopAllCoroutines();

	}

	IEnumerator coStopTruck()
	{
		Vector2 from = rb.velocity;
		float d = 0;
		// Velocity goes from its value at the stop toward zero over about one second, for example
		// half of it when d reaches 0.5, while the engines point against the motion. Afterwards
		// velocity is zeroed and the flames are turned off.
		while(d < 1)
		{
			rb.velocity = Vector2.Lerp(from, Vector2.zero, d);
			d+=Time.deltaTime;

			UpdateEngineAngle(Vector2.zero - rb.velocity);
			yield return 0;
		}

		rb.velocity = Vector2.zero;

		foreach(SpaceEngine se in engines)
		{
			se.EngineEnable(false);
		}
	}

	void UpdateEngineAngle(Vector2 direction)
	{
		foreach(SpaceEngine se in engines)
		{
			se.SetDirection(direction);
		}
	}

	void OnStopControll(object arg)
	{
		StartCoroutine(coStopTruck());
	}

	void OnUpdateControll(object arg)
	{
		// The control vector is applied as the force itself, so its size is at most
		// SpaceControll's maxButtonShift.
		Vector2 force = (Vector2) arg;
		foreach(SpaceEngine se in engines)
		{
			se.EngineEnable(Vector2.Distance(force, Vector2.zero) > 0.2f);
		}
		rb.AddForce(force);
		UpdateEngineAngle(force);
	}

	void Start()
	{
		rb = GetComponent<Rigidbody2D>();

		EventManager.Subscribe(SpaceControll.eOnSpaceControllStart, OnStartControll);
		EventManager.Subscribe(SpaceControll.eOnSpaceControllStop, OnStopControll);
		EventManager.Subscribe(SpaceControll.eOnSpaceControllUpdate, OnUpdateControll);
	}

	void Update()
	{
	}

	void OnDestroy()
	{
		EventManager.Unsubscribe(SpaceControll.eOnSpaceControllStart, OnStartControll);
		EventManager.Unsubscribe(SpaceControll.eOnSpaceControllStop, OnStopControll);
		EventManager.Unsubscribe(SpaceControll.eOnSpaceControllUpdate, OnUpdateControll);
	}

}
