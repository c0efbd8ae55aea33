/*
 * Turns a press on an on-screen stick into a 2D control vector and broadcasts it through
 * EventManager. Update starts a gesture when the mouse or the first touch lands near the stick's
 * rest position. While the gesture lasts, each frame moves the stick toward the pointer, fills
 * controlValue and publishes it as the update event. On release the stick returns home and a delay
 * starts; the stop event is raised only if no new press arrives within delayStopTime, so a quick
 * re-press carries on without a new start event. Line drawing, help and the end of the game lock
 * input.
 */
using UnityEngine;
using System.Collections;

public class SpaceControll : Singleton<SpaceControll>
{
	public static string eOnSpaceControllStart 	= "OnSpaceControllStart";
	public static string eOnSpaceControllStop 		= "OnSpaceControllStop";
	public static string eOnSpaceControllUpdate 	= "OnSpaceControllUpdate";

	public Vector2 controlValue;
	public Vector2 touchPosition;
	/// <summary>
	/// World-space rest position of the stick, taken in Start; the stick is always placed relative
	/// to it.
	/// </summary>
	Vector2 buttonPosition;

	bool touchMode = false;
	bool byTouch = false;
	/// <summary>
	/// Set while a line is drawn, while help is shown or after the game ends; Update ignores all
	/// input while it is set.
	/// </summary>
	bool lockInput = false;

	public GameObject arrowsView;

	bool inDelayMode = false;

	public float maxTouchShift = 1f;
	public float maxButtonShift = 1f;

	public float delayStopTime = 1f;

	void Start()
	{
		buttonPosition = transform.position;
		controlValue = Vector2.zero;
		EventManager.Subscribe(GameController.eEndTheGame, OnEndGame);
		EventManager.Subscribe(DrawLineManager.eOnStartDraw, OnStartDraw);
		EventManager.Subscribe(DrawLineManager.eOnstopDraw, OnStopDraw); 
		EventManager.Subscribe(HelpPanel.eOnHelpEnabled, OnStartDraw); 
		EventManager.Subscribe(HelpPanel.eOnHelpDisabled, OnStopDraw); 
	}

	void OnStartDraw(object arg)
	{
		lockInput = true;
	}

	void OnStopDraw(object arg)
	{
		lockInput = false;
	}

	public void unlockInput()
	{
		lockInput = false;
	}

	void OnDestroy()
	{
		EventManager.Unsubscribe(GameController.eEndTheGame, OnEndGame);
		EventManager.Unsubscribe(DrawLineManager.eOnStartDraw, OnStartDraw);
		EventManager.Unsubscribe(DrawLineManager.eOnstopDraw, OnStopDraw); 
		EventManager.Unsubscribe(HelpPanel.eOnHelpEnabled, OnStartDraw); 
		EventManager.Unsubscribe(HelpPanel.eOnHelpDisabled, OnStopDraw); 
	}

	void OnEndGame(object arg)
	{
		SetButtonStartPosition();
		controlValue = Vector2.zero;
		arrowsView.SetActive(false);
		lockInput = true;
	}

	void SetButtonInMaxPosition(Vector2 direction)
	{
		controlValue = direction * maxButtonShift;

		transform.position = buttonPosition + controlValue;
	}

	void SetButtonStartPosition()
	{
		transform.position = buttonPosition;
	}

	bool ButtonPosition(Vector2 position)
	{
		position = Camera.main.ScreenToWorldPoint(position);

		// The hit test is a square, not a circle: with maxTouchShift 1, a press at (0.9, -0.9)
		// from the rest point counts. The press point then becomes the anchor for dragging.
		Vector2 relativ = position - buttonPosition;
		if(Mathf.Abs(relativ.x) <= maxTouchShift && Mathf.Abs(relativ.y) <= maxTouchShift)
		{
			touchPosition = position;
			return true;
		}

		return false;
	}

	void UpdateButtonPosition(Vector2 position)
	{
		position = Camera.main.ScreenToWorldPoint(position);

		Vector2 relativ = position - touchPosition;
		relativ.Normalize();

		// The offset is measured from where the press landed, not from the rest point. Beyond
		// maxButtonShift it is clamped to that length, and under 0.1 it is zeroed as a dead zone.
		// For example, with maxButtonShift 1, a drag of 0.5 to the right gives (0.5, 0) and a drag
		// of 3 gives (1, 0).
		float distance = Vector2.Distance(position, touchPosition);
		if(distance > maxButtonShift)
		{
			SetButtonInMaxPosition(relativ);
		}
		else
		{
			if(distance < 0.1f)
			{
				controlValue = Vector2.zero;
			}
			else
			{
				controlValue = relativ * distance;
			}
			transform.position = buttonPosition + controlValue;
		}
	}

	void OnTouchStart()
	{
		Debug.Log("touch start");
		if(inDelayMode)
		{
			inDelayMode = false;
		}
		else
		{
			EventManager.SetEvent(eOnSpaceControllStart, null);
		}
		arrowsView.SetActive(true);
	}

	void OnTouchStop()
	{
		Debug.Log("touch stop");
		SetButtonStartPosition();

		StartCoroutine(coDelayEnd());

		controlValue = Vector2.zero;
		arrowsView.SetActive(false);
	}

	IEnumerator coDelayEnd()
	{
		// OnTouchStart clears this if a new press comes during the wait, which ends the coroutine
		// without raising the stop event.
		inDelayMode = true;
		float dt = 0;
		while(dt < delayStopTime)
		{
			yield return 0;
			if(!inDelayMode)
			{
				yield break;
			}
			dt += Time.deltaTime;
		}
		inDelayMode = false;
		EventManager.SetEvent(eOnSpaceControllStop, null);
	}



	void Update()
	{ 
		if(lockInput)
			return;

		if(!touchMode)
		{
			// The mouse is checked before touches, and byTouch records which source must end the
			// gesture.
			if(Input.GetMouseButtonDown(0) && ButtonPosition(Input.mousePosition))
			{
				byTouch = false;
				touchMode = true;
			}
			else
			if(Input.touchCount > 0 && ButtonPosition(Input.touches[0].position))
			{
				byTouch = true;
				touchMode = true;
			}
			if(touchMode)
			{
				OnTouchStart();
			}
		}
		else
		{
			UpdateButtonPosition(Input.mousePosition);
			// controlValue is sent boxed as a Vector2 on every frame of the gesture.
			EventManager.SetEvent(eOnSpaceControllUpdate, controlValue);
			if(Input.touchCount == 0 && byTouch)
			{
				touchMode = false;
			}
			if(Input.GetMouseButtonUp(0) && !byTouch)
			{
				touchMode = false;
			}
			if(!touchMode)
			{
				OnTouchStop();
			}
		}
	}




}
