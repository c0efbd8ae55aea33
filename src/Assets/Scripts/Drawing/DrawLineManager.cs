/*
 * Turns touch input into drawn lines that become physics bodies. Update runs a small state machine
 * and forwards touch positions to PathfinderController; its callbacks (cbOnStart, cbOnDraw,
 * cbOnStop) build a line object from DrawLinePrefab, show the smoothed points in a LineRenderer,
 * give it a PolygonCollider2D outline and, on stop, make it dynamic with a mass or gravity tied to
 * its point count. While a line is drawn, rigidbodies tagged with DynamicTag are made kinematic
 * and released afterwards. A second path (StartDraw, DrawUpdate, StopDraw) gathers points itself,
 * with collision checks and Bezier interpolation, and BuildLine rebuilds a line from saved data.
 * Space control events lock input while they run.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(BoxCollider2D))]
public class DrawLineManager : Singleton<DrawLineManager>
{

	public Transform menuPosition;
	public PathfinderController pController;
	public float Hitdistance;

	public float Pointdistance;

	/// <summary>
	/// Update only ever sets empty, draw and hold; toch is returned by OnMouseDown when drawing
	/// cannot start.
	/// </summary>
	private enum LineStates
	{
		empty,
		toch,
		draw,
		hold
	}

	private LineStates lineState;

	public GameObject DrawLinePrefab;

	public bool underwaterMode;
	public bool spaceMode;

	public GameObject extCamera;

	public bool editHelpMode;

	[SerializeField]
	public GameObject[] TestGizmo;

	/// <summary>
	/// Added to every touch position in GetRawPosition, so it offsets where lines are drawn.
	/// </summary>
	public Vector2 pointShift = new Vector2(0, 0);

	public float width = .2f;
	public Color color = Color.white;

	/// <summary>
	/// Minimum distance from the last point before DrawUpdate considers adding a new one.
	/// </summary>
	public float step = 1.0f;
	public float bezierScale = .25f;
	/// <summary>
	/// Used by CanAddColliderPoint: a collider point closer than this to an existing one is
	/// rejected.
	/// </summary>
	public float colliderAccuracy = .2f;
	/// <summary>
	/// Per-axis tolerance for CheckRoundPoints; a new point this close on both axes to any stored
	/// point is dropped.
	/// </summary>
	public float meshAccuracy = .2f;
	public bool checkDrawBounds = true;

	/// <summary>
	/// With checkDelta set, UpdateCurPosition ignores any touch that jumped this far or more on
	/// either axis in one step.
	/// </summary>
	public float maxPositionDelta = .2f;

	/// <summary>
	/// Raised with a null payload when a line starts; the stop event carries the list of line
	/// points.
	/// </summary>
	public static string eOnStartDraw = "OnStartDraw";
	public static string eOnstopDraw = "OnStopDraw";

	public bool lockInput
	{
		get { return _lockInput; }
		// Any change of the lock, on or off, also drops the current line state back to empty.
		set
		{
			lineState = LineStates.empty;
			_lockInput = value;
		}
	}
	public bool inDraw { get { return lineState == LineStates.draw; } }

	private bool _lockInput;

	public int figureCount;

	List<DynamicObject> dynamicObjects;


	/// <summary>
	/// The BoxCollider2D only supplies the drawing bounds; the object is moved to the origin before
	/// the bounds are read, and the collider is disabled after reading them so it takes no part in
	/// physics.
	/// </summary>
	void Start()
	{
		pController = GetComponent<PathfinderController>();
		pController.pfnOnStart = cbOnStart;
		pController.pfnOnStop = cbOnStop;
		pController.pfnOnDraw = cbOnDraw;

		inputSystem = GetComponent<InputSystem>();
		transform.position = new Vector3(0, 0, 0);
		if (DrawLinePrefab == null)
		{
			Debug.LogError("DrawLinePrefab not set!");
		}
		var col = GetComponent<BoxCollider2D>();
		bounds = col.bounds;
		col.enabled = false;
		UpdateCurPosition(false);
		figureCount = 0;
		EventManager.Subscribe(SpaceControll.eOnSpaceControllStart, OnStartControll);
		EventManager.Subscribe(SpaceControll.eOnSpaceControllStop, OnStopControll);
		EventManager.Subscribe(PathfinderController.eOnDrawPoint, OnDrawPoint);
	}



	void OnDestroy()
	{
		EventManager.Unsubscribe(SpaceControll.eOnSpaceControllStart, OnStartControll);
		EventManager.Unsubscribe(SpaceControll.eOnSpaceControllStop, OnStopControll);
		EventManager.Unsubscribe(PathfinderController.eOnDrawPoint, OnDrawPoint);
	}

	/// <summary>
	/// Moves the extra camera to each drawn point; on start it is shown only when the magnifier is
	/// off, on stop it is hidden.
	/// </summary>
	void OnDrawPoint(object arg)
	{


		DrawPointEvent evp = (DrawPointEvent)arg;
		switch (evp.state)
		{
			case DrawPointEvent.DrawPointEventState.start:
				extCamera.SetActive(!PlayerData.isMagnifier);
				extCamera.transform.position = new Vector3(evp.position.x, evp.position.y, extCamera.transform.position.z);
				break;
			case DrawPointEvent.DrawPointEventState.stop:
				extCamera.SetActive(false);
				break;
			case DrawPointEvent.DrawPointEventState.next:
				extCamera.transform.position = new Vector3(evp.position.x, evp.position.y, extCamera.transform.position.z);
				break;
		}

	}

	void DelayStopControll()
	{
		inputSystem.reset();
		lockInput = false;
	}

	void OnStopControll(object arg)
	{
		// Unlocking waits 0.1 s, and DelayStopControll resets the input system before clearing the
		// lock.
		Invoke("DelayStopControll", .1f);

	}

	void OnStartControll(object arg)
	{
		lockInput = true;
	}

	void FindDynamic()
	{ //ищем динамичные объекты

		// Scans every GameObject in the scene, so the list is rebuilt on each freeze; the velocity
		// is captured at that moment so it can be restored later.
		var allObjects = GameObject.FindObjectsOfType<GameObject>();
		dynamicObjects = new List<DynamicObject>();

		foreach (var t in allObjects)
		{
			var dynTag = t.GetComponent<DynamicTag>();
			var rb = t.GetComponent<Rigidbody2D>();

			if (dynTag != null && rb != null)
			{
				var dyn = new DynamicObject();
				dyn.rb = rb;
				dyn.velocity = rb.velocity;
				dynamicObjects.Add(dyn);
			}

		}
	}

	/// <summary>
	/// Does nothing until FindDynamic has filled the list. Unfreezing sets every recorded body to
	/// Dynamic, and only in space mode are the saved velocities restored.
	/// </summary>
	void DynamicIsKinematic(bool isKinematic)
	{ //переводим все динамичные объекты в кинематичные на время рисования карандаша 
		if (dynamicObjects == null)
		{
			return;
		}


		foreach (var obj in dynamicObjects)
		{
			if (isKinematic)
			{
				obj.rb.bodyType = RigidbodyType2D.Kinematic;
			}
			else
			{
				obj.rb.bodyType = RigidbodyType2D.Dynamic;
			}

			if (!isKinematic && spaceMode)
			{
				obj.rb.velocity = obj.velocity;
			}
		}
	}
	public bool DrawablePosition(Vector3 point)
	{
		// Strictly above the menu: a point exactly at the menu's y is not drawable, and
		// ClampByMenuPos moves it onto that y.
		return point.y > menuPosition.position.y;
	}
	public Vector3 ClampByMenuPos(Vector3 point)
	{
		if (!DrawablePosition(point))
		{
			point.y = menuPosition.position.y;
		}
		return point;
	}
	// получаем координаты при касании в абсолютных координатах сцены
	Vector3 GetRawPosition()
	{
		// The camera's z is subtracted from the result's z, so a point at the camera's depth comes
		// out at z 0 before pointShift is added.
		return Camera.main.ScreenToWorldPoint(inputSystem.touchPosition)- new Vector3(0, 0, Camera.main.transform.position.z) + (Vector3)pointShift;
	}
	
	void SetLinePoints(List<Vector3> drawingPoints)
	{
		line.SetVertexCount(drawingPoints.Count);
		for (int i = 0; i < drawingPoints.Count; i++)
		{

			line.SetPosition(i, drawingPoints[i]);
		}
	}
	void SetLinePoints(List<Vector2> drawingPoints)
	{
		line.SetVertexCount(drawingPoints.Count);
		for (int i = 0; i < drawingPoints.Count; i++)
		{

			line.SetPosition(i, drawingPoints[i]);
		}
	}
	/// <summary>
	/// Returns false as soon as any stored point lies within colliderAccuracy (Euclidean distance)
	/// of the new one.
	/// </summary>
	bool CanAddColliderPoint(List<Vector2> cpoints, Vector2 point)
	{//проверка новой точки коллайдера на попадание в существующие точки 
		foreach (var p in cpoints)
		{
			if (Vector2.Distance(p, point) <= colliderAccuracy)
			{
				return false;
			}
		}
		return true;
	}
	List<Vector2> AddColliderPoint(List<Vector2> cpoints, Vector2 point)
	{ //добавление точки к коллайдеру
		cpoints.Add(point);
		return cpoints;
	}
	/// <summary>
	/// Offsets the segment sideways by half the width along its perpendicular. Reversing from and
	/// to flips the perpendicular, so the backward passes below put points on the other side.
	/// Example: (0,0)→(1,0) with width .2 gives (0,.1),(1,.1).
	/// </summary>
	List<Vector2> AddColliderPoints(List<Vector2> cpoints, Vector3 from, Vector3 to)
	{ //добавление краевых точек для коллайдера

		var a = from - to;
		var c = Vector3.Cross(a, Vector3.forward);
		c.Normalize(); //перпендикуляр

		Vector2 p1 = width / 2f * (Vector2)c + (Vector2)from;
		Vector2 p2 = width / 2f * (Vector2)c + (Vector2)to;
		cpoints = AddColliderPoint(cpoints, p1);
		cpoints = AddColliderPoint(cpoints, p2);
		return cpoints;
	}
	/// <summary>
	/// The forward pass traces one edge and the backward pass the other, giving a closed outline of
	/// 4(n−1) points; for (0,0),(1,0) and width .2 the path is (0,.1),(1,.1),(1,−.1),(0,−.1). With
	/// fewer than two points the path is empty.
	/// </summary>
	void SetColliderPoints(List<Vector3> drawingPoints)
	{
		var cpoints = new List<Vector2>();
		for (int i = 1; i < drawingPoints.Count; i++)
		{
			cpoints = AddColliderPoints(cpoints, drawingPoints[i - 1], drawingPoints[i]);
		}
		for (int i = drawingPoints.Count - 1; i > 0; i--)
		{
			cpoints = AddColliderPoints(cpoints, drawingPoints[i], drawingPoints[i - 1]);
		}
		lineCollider.SetPath(0, cpoints.ToArray());
	}
	void SetColliderPoints(List<Vector2> drawingPoints)
	{
		var cpoints = new List<Vector2>();
		for (int i = 1; i < drawingPoints.Count; i++)
		{
			cpoints = AddColliderPoints(cpoints, drawingPoints[i - 1], drawingPoints[i]);
		}
		for (int i = drawingPoints.Count - 1; i > 0; i--)
		{
			cpoints = AddColliderPoints(cpoints, drawingPoints[i], drawingPoints[i - 1]);
		}
		lineCollider.SetPath(0, cpoints.ToArray());
	}
	/// <summary>
	/// The whole curve is interpolated again from all points on each call; only the LineRenderer is
	/// updated, while the collider is built in OnEndRenderDrawLine.
	/// </summary>
	void RenderDrawLine()
	{ //отрисовка кривой
		var path = new BezierPath();
		path.Interpolate(points, bezierScale);

		var drawingPoints = path.GetDrawingPoints2();

		SetLinePoints(drawingPoints);
	}
	void OnEndRenderDrawLine()
	{
		var path = new BezierPath();
		path.Interpolate(points, bezierScale);
		var drawingPoints = path.GetDrawingPoints2();
		SetLinePoints(drawingPoints);
		SetColliderPoints(drawingPoints);
	}

	Vector2 DrawDirrection()
	{ //направление и расстояние
		return (Vector2)(curPosition - points[points.Count - 1]).normalized;
	}
	float DrawDistance()
	{
		return Vector2.Distance(curPosition, points[points.Count - 1]);
	}




	/// <summary>
	/// Overlap circle of the line's radius; any collider except the line itself and its two end
	/// sprites blocks the point.
	/// </summary>
	bool CanAddPoint(Vector2 point)
	{
		var circles = Physics2D.OverlapCircleAll(point, width / 2);
		foreach (var c in circles)
		{
			var obj = c.gameObject;

			if (c != null && obj != goLine && obj != pointsLine[0].gameObject && obj != pointsLine[1].gameObject)
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// A per-axis box test, not a distance: (0,0) and (.15,.19) match at .2 although they are about
	/// .24 apart.
	/// </summary>
	bool CheckEqual(Vector2 p1, Vector2 p2, float accuracy)
	{
		var v = p1 - p2;
		if (Mathf.Abs(v.x) <= accuracy && Mathf.Abs(v.y) <= accuracy)
		{
			return true;
		}
		return false;
	}
	bool CheckRoundPoints(Vector2 point)
	{//вставляется ли новая точка в текущую меш-фигуру
		foreach (Vector2 p in points)
		{
			if (CheckEqual(p, point, meshAccuracy))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// A point is kept only if it is clear of other colliders, not near an existing point, and
	/// reachable from the previous point without hitting anything; it then becomes the new end of
	/// the line.
	/// </summary>
	void AddNewPoint(Vector2 point)
	{ // основной алгоритм рисования карандашом 

		if (CanAddPoint(point)
			&& !CheckRoundPoints(point)
			&& CheckForErrors(point)
			)
		{
			points.Add(point);
			pointsLine[1].transform.position = point;
			RenderDrawLine();
		}
	}


	public Bounds bounds;

	List<Vector3> points;
	Vector3 curPosition;
	LineRenderer line;
	PolygonCollider2D lineCollider;
	Rigidbody2D body;

	SpriteRenderer[] pointsLine;
	public GameObject goLine;


	ExpoFiltr expoFltr;
	InputSystem inputSystem;

	/// <summary>
	/// Returns to.y, to.x or the from–to distance by default, depending on the flags, and replaces
	/// it with the value at the first non-water hit that is not part of the line, pulled back by
	/// offset. With width .2 the offset is .12 and the cast radius .05.
	/// </summary>
	float HitValue(Vector2 from, Vector2 to , Vector2 direction, float distants, bool isY, bool isX) {
		float result = 0;

		if (isY && !isX)
		{
			result = to.y;
		}
		else if (!isY && isX)
		{
			result = to.x;
		}
		else
		{
			result = Vector2.Distance(from, to);
		}

		float offset = width /2 + width / 10;

		var raycasthits = Physics2D.CircleCastAll(from, width / 4, direction, distants + offset * Mathf.Sign(distants));

		foreach (var hit in raycasthits)
		{
			var obj = hit.collider.gameObject;
			if( obj.CompareTag("Water") ) {
				continue;
			}
			if (hit.collider != null && obj != goLine && obj != pointsLine[0].gameObject && obj != pointsLine[1].gameObject)
			{

				if (isY && !isX)
				{
					result = hit.point.y - offset * Mathf.Sign(distants);
				}
				else if (!isY && isX)
				{
					result = hit.point.x - offset * Mathf.Sign(distants);
				}
				else
				{
					result = Vector2.Distance(from, hit.point) - offset * Mathf.Sign(distants);
				}

				break;
			}
		}
		return result;
	}

	/// <summary>
	/// The move from the last point is checked separately along y and along x; the result is true
	/// when either coordinate was cut short by a hit.
	/// </summary>
	bool FindCollider(out Vector2 hitPosition)
	{
		bool result = false;
		hitPosition = new Vector2();
		Vector2 from = prevPosition;
		Vector2 to = curPosition;
		hitPosition = to;
		Vector2 direction = to - from;
		Vector2 toY = direction.normalized;

		var dir = new Vector2(0, toY.y * Mathf.Sign(direction.y));
		hitPosition.y = HitValue(from, to, dir, direction.y, true, false);
		dir = new Vector2(toY.x * Mathf.Sign(direction.x), 0);

		hitPosition.x = HitValue(from, to, dir, direction.x, false, true);

		result = hitPosition.x != to.x || hitPosition.y != to.y;

		return result;
	}
	/// <summary>
	/// Accepts the point when the cast along the segment reaches within .1 of its full length.
	/// Example with width .2: for a length of 1 and no hit, the delta is 0 and the point passes; a
	/// hit at .5 gives .38, a delta of .62, and the point is rejected.
	/// </summary>
	bool CheckForErrors(Vector2 toPoint)
	{//проверка на разрыв кривой при добавлении новой точки
		var from = prevPosition;
		var to = toPoint;
		var direction = to - from;

		Hitdistance = HitValue(from, to, direction, Vector2.Distance(from, to), true, true);
		var delta = Mathf.Abs(Hitdistance - Vector2.Distance(from, to));
		return delta < .1f;
	}
	/// <summary>
	/// Returns true only when the touch has moved at least step and nothing blocks it. When
	/// something blocks it, the clamped hit position is added here if still at least step away, and
	/// false is returned so DrawUpdate does not also add curPosition.
	/// </summary>
	bool CheckForNewPoint()
	{
		bool result = false;
		Pointdistance = Vector2.Distance((Vector2)curPosition, prevPosition);
		if (Pointdistance >= step)
		{
			result = true;
			Vector2 point;

			if (FindCollider(out point))
			{
				if (Vector2.Distance(point, prevPosition) >= step)
				{
					AddNewPoint(point);
				}
				return false;
			}
		}
		return result;
	}

	/// <summary>
	/// Requires at least one point; StartDraw adds the first one.
	/// </summary>
	Vector2 prevPosition
	{
		get { return (Vector2)points[points.Count - 1]; }
	}


	void DrawUpdate()
	{ // рисуем карандашом

		// With checkDelta set, touch jumps of maxPositionDelta or more are ignored, and
		// curPosition keeps its old value.
		UpdateCurPosition(true);
		if (CheckForNewPoint())
		{

			AddNewPoint((Vector2)curPosition);
		}
	}

	void FreezeAllObjects()
	{// заморозка всех динамичных объектов 
		FindDynamic();
		DynamicIsKinematic(true);
	}
	bool CanDraw()
	{	//проверка возможности рисовать на основе позиции и коллизий 
		UpdateCurPosition(false);
		// Drawing may start only above the bottom of the stored bounds and where no collider lies
		// under the touch; a cast of distance 0 works as an overlap test.
		if (curPosition.y > bounds.min.y)
		{
			var circles = Physics2D.CircleCastAll(curPosition, width / 2, Vector3.down, 0);
			if (circles.Length > 0)
			{
				return false;
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Also puts the line state back to empty, releases the frozen bodies and hides the extra
	/// camera.
	/// </summary>
	public void DestroyLastDraw()
	{//удаление последней нарисованной линии
		if (goLine)
		{
			Destroy(goLine);
		}
		lineState = LineStates.empty;
		DynamicIsKinematic(false);
		extCamera.SetActive(false);
	}
	/// <summary>
	/// Builds the geometry while the body is kinematic and the collider a trigger, then makes both
	/// solid. Transform position and rotation are applied last. Mass follows the drawing rule: 50
	/// saved points give 0.01 + 50·0.002 = 0.11, and from 95 points on it stays at the 0.2 cap.
	/// </summary>
	public GameObject BuildLine(SaveGameObject sgo)
	{
		GameObject map_line = Instantiate(DrawLinePrefab, transform.position - new Vector3(0, 0, 1), DrawLinePrefab.transform.rotation);
		var mapLineCollider = map_line.GetComponent<PolygonCollider2D>();
		mapLineCollider.isTrigger = true;
		var mapBody = map_line.GetComponent<Rigidbody2D>();
		mapBody.isKinematic = true;
		var mapLine = map_line.GetComponent<LineRenderer>();

		mapLine.SetColors(color, color);
		mapLine.SetWidth(width, width);

		var mapPointsLine = map_line.GetComponentsInChildren<SpriteRenderer>();

		mapPointsLine[0].transform.position = new Vector3(sgo.points[0].x, sgo.points[0].y, 0);
		mapPointsLine[0].transform.localScale = new Vector3(width, width, 1);
		mapPointsLine[1].transform.position = mapPointsLine[0].transform.position;
		mapPointsLine[1].transform.localScale = new Vector3(width, width, 1);

		var path = new BezierPath();
		path.Interpolate(sgo.GetLinePoints(), bezierScale);
		var drawingPoints = path.GetDrawingPoints2();

		mapLine.SetVertexCount(drawingPoints.Count);
		for (int ip = 0; ip < drawingPoints.Count; ip++)
		{

			mapLine.SetPosition(ip, drawingPoints[ip]);
		}

		List<Vector2> cpoints = new List<Vector2>();

		for (int i = 1; i < drawingPoints.Count; i++)
		{
			cpoints = AddColliderPoints(cpoints, drawingPoints[i - 1], drawingPoints[i]);
		}
		for (int i = drawingPoints.Count - 1; i > 0; i--)
		{
			cpoints = AddColliderPoints(cpoints, drawingPoints[i], drawingPoints[i - 1]);
		}

		mapLineCollider.SetPath(0, cpoints.ToArray());

		mapLineCollider.isTrigger = false;

		// A single saved point becomes a light dot: the line and its collider are disabled and
		// only the start sprite's circle collider is left.
		if (sgo.points.Count <= 1)
		{
			mapLineCollider.enabled = false;
			mapLine.enabled = false;
			mapPointsLine[1].gameObject.SetActive(false);
			mapBody.mass = 0.01f;
			mapPointsLine[0].GetComponent<CircleCollider2D>().enabled = true;
		}
		else
		{
			float m = 0.01f + (sgo.points.Count) * 0.002f;
			if (m > 0.2f) m = 0.2f;
			mapBody.mass = m;
			mapPointsLine[1].transform.position = drawingPoints[drawingPoints.Count - 1];
			mapLineCollider.enabled = true;
			mapPointsLine[0].GetComponent<CircleCollider2D>().enabled = true;
			mapPointsLine[1].GetComponent<CircleCollider2D>().enabled = true;
		}
		mapBody.isKinematic = false;
		map_line.transform.position = new Vector3(sgo.x, sgo.y, 0);
		map_line.transform.rotation = Quaternion.Euler(new Vector3(0, 0, sgo.rotation));


		return map_line;
	}



	void StartDraw()
	{ //первый вариант старта рисования 
		FreezeAllObjects();
		EventManager.SetEvent(eOnStartDraw, null);
		// The line is created 1 unit toward the camera on z and stays kinematic, with a trigger
		// collider, until drawing stops.
		goLine = Instantiate(DrawLinePrefab, transform.position - new Vector3(0, 0, 1), DrawLinePrefab.transform.rotation);
		pointsLine = goLine.GetComponentsInChildren<SpriteRenderer>();

		line = goLine.GetComponent<LineRenderer>();
		if (editHelpMode)
		{
			line.sortingOrder = 11;
		}

		lineCollider = goLine.GetComponent<PolygonCollider2D>();
		lineCollider.isTrigger = true;
		body = goLine.GetComponent<Rigidbody2D>();
		body.isKinematic = true;

		line.SetColors(color, color);
		line.SetWidth(width, width);

		points = new List<Vector3>();
		points.Add(curPosition);

		pointsLine[0].transform.position = curPosition;
		pointsLine[0].transform.localScale = new Vector3(width, width, 1);
		pointsLine[1].transform.position = curPosition;
		pointsLine[1].transform.localScale = new Vector3(width, width, 1);
	}

	void StopDraw()
	{//метод првого варианта оканчания рисования
		OnEndRenderDrawLine();

		lineCollider.isTrigger = false;
		// A single-point line keeps only the start sprite. In underwater and space modes its mass
		// is scaled by .1; otherwise it is set to 0.01.
		if (points.Count <= 1)
		{
			lineCollider.enabled = false;
			line.enabled = false;
			pointsLine[1].gameObject.SetActive(false);
			if (underwaterMode)
			{
				body.mass *= .1f;
			}
			else if (spaceMode)
			{
				body.mass *= .1f;
			}
			else
			{
				body.mass = 0.01f;
			}
		}
		else
		{
			if (underwaterMode)
			{
				// Underwater lines keep their mass but lose .001 gravity scale per point, so 200
				// points lower it by .2.
				body.gravityScale -= points.Count * 0.001f;
			}
			else
			{
				float m = 0.01f + (points.Count) * 0.002f;
				if (m > 0.2f) m = 0.2f;
				body.mass = m;
			}
		}
		// In edit help mode the line and the frozen bodies stay kinematic after drawing ends.
		if (!editHelpMode)
		{
			DynamicIsKinematic(false);
			body.isKinematic = false;
		}
		figureCount++;
		EventManager.SetEvent(eOnstopDraw, points);

		extCamera.SetActive(false);
	}



	LineStates OnMouseDown()
	{//проверяем если ли возможность начала рисования 
		if (CanDraw())
		{
			StartDraw();
			return LineStates.draw;
		}
		return LineStates.toch;
	}

	/// <summary>
	/// Without checkDelta the position is always taken; the extra camera follows whatever position
	/// is accepted.
	/// </summary>
	void UpdateCurPosition(bool checkDelta)
	{
		// проверка смещения при касании
		var position = GetRawPosition();

		var delta = position - curPosition;
		if (
			(Mathf.Abs(delta.x) < maxPositionDelta && Mathf.Abs(delta.y) < maxPositionDelta)
			|| !checkDelta
		)
		{
			curPosition = position;
			extCamera.transform.position = new Vector3(curPosition.x, curPosition.y, extCamera.transform.position.z);

		}
	}



	List<Vector3> ToListVector3(List<Vector2> list)
	{
		var result = new List<Vector3>();
		foreach (var l in list)
		{
			result.Add(l);
		}
		return result;
	}


	/// <summary>
	/// Same setup as StartDraw, but the end sprites start at PathfinderController's first point,
	/// curPosition and points are not touched, and the line color is not set.
	/// </summary>
	void cbOnStart()
	{
		FreezeAllObjects();
		EventManager.SetEvent(eOnStartDraw, null);
		goLine = Instantiate(DrawLinePrefab, transform.position - new Vector3(0, 0, 1), DrawLinePrefab.transform.rotation);
		pointsLine = goLine.GetComponentsInChildren<SpriteRenderer>();

		line = goLine.GetComponent<LineRenderer>();
		if (editHelpMode)
		{
			line.sortingOrder = 11;
		}

		lineCollider = goLine.GetComponent<PolygonCollider2D>();
		lineCollider.isTrigger = true;
		body = goLine.GetComponent<Rigidbody2D>();
		body.isKinematic = true;

		line.SetWidth(width, width);

		pointsLine[0].transform.position = pController.linePoints[0];
		pointsLine[0].transform.localScale = new Vector3(width, width, 1);
		pointsLine[1].transform.position = pController.linePoints[0];
		pointsLine[1].transform.localScale = new Vector3(width, width, 1);

	}

	void cbOnDraw()
	{
		pointsLine[1].transform.position = pController.linePoints.Last();
		// Each callback redraws the whole smoothed path from PathfinderController's current
		// points.
		SetLinePoints(SmoothingLine.Smothing(pController.linePoints));

	}

	/// <summary>
	/// Builds the final line and collider outline from the smoothed points, then applies the same
	/// single-point and mass rules as StopDraw. Unlike StopDraw, it re-enables the line and its
	/// collider for multi-point lines and turns on both end circle colliders.
	/// </summary>
	void cbOnStop()
	{
		if (pController.linePoints != null && pController.linePoints.Count > 0)
		{
			pointsLine[1].transform.position = pController.linePoints.Last();
		}
		var drawingPoints = SmoothingLine.Smothing(pController.linePoints);
		SetLinePoints(drawingPoints);
		SetColliderPoints(drawingPoints);

		lineCollider.isTrigger = false;
		pointsLine[0].GetComponent<CircleCollider2D>().enabled = true;
		pointsLine[1].GetComponent<CircleCollider2D>().enabled = true;

		if (pController.linePoints.Count <= 1)
		{
			lineCollider.enabled = false;
			line.enabled = false;
			pointsLine[1].gameObject.SetActive(false);
			pointsLine[0].GetComponent<CircleCollider2D>().enabled = true;
			if (underwaterMode)
			{
				body.mass *= .1f;
			}
			else if (spaceMode)
			{
				body.mass *= .1f;
			}
			else
			{
				body.mass = 0.01f;
			}
		}
		else
		{
			lineCollider.enabled = true;
			line.enabled = true;

			if (underwaterMode)
			{
				body.gravityScale -= pController.linePoints.Count * 0.001f;
			}
			else
			{
				float m = 0.01f + (pController.linePoints.Count) * 0.002f;
				if (m > 0.2f) m = 0.2f;
				body.mass = m;
			}
		}
		if (!editHelpMode)
		{
			DynamicIsKinematic(false);
			body.isKinematic = false;
		}
		figureCount++;
		// The event gets a copy of the raw controller points converted to Vector3, not the
		// smoothed ones.
		EventManager.SetEvent(eOnstopDraw, ToListVector3(pController.linePoints));
	}



	/// <summary>
	/// A press above the menu starts a line at once; a press below it waits in hold until the touch
	/// crosses above the menu. While in draw, each frame sends the touch as the next point until
	/// release sends it as the last one.
	/// </summary>
	void Update()
	{
		if (lockInput)
		{
			return;
		}

		if (inputSystem.isDown)
		{
			var touch = GetRawPosition();
			if (DrawablePosition(touch))
			{
				lineState = LineStates.draw;
				pController.OnFirstPoint((Vector2)GetRawPosition());

			}
			else
			{
				lineState = LineStates.hold;
			}
		}
		else if (lineState == LineStates.draw)
		{
			if (inputSystem.isUp)
			{
				lineState = LineStates.empty;
				pController.OnLastPoint((Vector2)GetRawPosition());
			}
			else
			{
				pController.OnNextPoint((Vector2)GetRawPosition());
			}
		}
		else if (lineState == LineStates.hold)
		{
			var touch = GetRawPosition();
			if (DrawablePosition(touch))
			{
				lineState = LineStates.draw;
				pController.OnFirstPoint((Vector2)GetRawPosition());
			}
		}
	}




}
