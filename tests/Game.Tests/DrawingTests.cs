/*
 * Drives the drawing scene frame by frame with simulated mouse input and checks what a pen stroke
 * leaves behind. It checks that the line goes round the box, and it checks the line's renderer,
 * collider and mass, the start and stop events, the pen point's colours, and the star count that
 * strokes spend. Stroke moves along a straight path in world space, converting each point to
 * screen coordinates, holds the mouse for n+1 frames, then releases for one more frame. The draw
 * and pen fields are filled by Scene, so each drawing test calls Scene before its first Stroke.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrawingTests : Play
{
	DrawLineManager draw;
	SpriteRenderer pen;
	/// <summary>
	/// Reads the controller's current point list; it is expected to be null when nothing was drawn,
	/// as the locked-input test asserts.
	/// </summary>
	List<Vector2> Points => draw.pController.linePoints;

	// the game scene as the example lays it out: camera, drawing, line prefab, menu line, a 2x2 box at 0,0
	void Scene()
	{
		draw = Pen();
		Make<BoxCollider2D>("Box").transform.localScale = new Vector3(2, 2, 1);
		GameObject dot = new GameObject("Pen");
		dot.SetActive(false); // the scene's pen point wakes with its renderer, still red
		(pen = dot.AddComponent<SpriteRenderer>()).color = Color.red;
		dot.AddComponent<DrawPointView>();
		dot.SetActive(true);
		Seconds(0.3f);
	}

	Text Stars()
	{
		GameObject s = Make<GameSceneStars>("GameSceneStars").gameObject;
		return Child(s, "Count").AddComponent<Text>();
	}

	// the pen held from (x0,y0) to (x1,y1) over n+1 frames, then lifted; the pen point's colours seen
	List<Color> Stroke(float x0, float y0, float x1, float y1, int n = 80)
	{
		var colors = new List<Color>();
		Input.mouseHeld = true;
		for (int i = 0; i <= n; i++)
		{
			// The n == 0 guard avoids dividing by zero, so a zero-length stroke is a single held
			// frame at (x0, y0); for n = 80 and i = 40, k is 0.5 and the pen sits at the midpoint.
			float k = n == 0 ? 0 : i / (float)n;
			Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(Mathf.Lerp(x0, x1, k), Mathf.Lerp(y0, y1, k), 0));
			Frames(1);
			colors.Add(pen.color);
		}
		// Release is followed by one more frame so the line can finish before the caller asserts
		// on it.
		Input.mouseHeld = false;
		Frames(1);
		return colors;
	}

	static LineRenderer[] Lines() => Object.FindObjectsOfType<LineRenderer>();

	[Fact]
	public void StrokeThroughBoxGoesRoundIt()
	{
		Scene();
		GameObject finger = Make<HelpFingerLevel2>("Finger").gameObject;
		int started = 0;
		object stopped = null;
		// Once the scene has settled the pen point is expected to be white; the stroke below must
		// turn it green and red at some frames.
		Assert.Equal(Color.white, pen.color);
		EventManager.Subscribe(DrawLineManager.eOnStartDraw, a => started++);
		EventManager.Subscribe(DrawLineManager.eOnstopDraw, a => stopped = a);
		List<Color> colors = Stroke(-3, 0, 5, 0);

		Assert.Single(Lines());
		// Every point must lie outside the 2x2 box grown to half-size 1.1, and the next check
		// needs a point above or below the box within its x span, so the line bends round the box
		// rather than stopping at it.
		Assert.All(Points, q => Assert.True(Mathf.Abs(q.x) > 1.1f || Mathf.Abs(q.y) > 1.1f, q.ToString()));
		Assert.Contains(Points, q => Mathf.Abs(q.x) < 1 && Mathf.Abs(q.y) > 1.1f);
		Assert.Equal(new Vector2(-3, 0), Points[0]);
		Assert.True(Points.Last().x > 4.5f);
		LineRenderer line = draw.goLine.GetComponent<LineRenderer>();
		Assert.True(line.positionCount >= Points.Count);
		Assert.Equal((Vector3)Points.Last(), line.GetPosition(line.positionCount - 1));
		// Each renderer segment is expected to add four collider path vertices: 10 positions make
		// 9 segments and a 36-vertex path.
		Assert.Equal(4 * (line.positionCount - 1), draw.goLine.GetComponent<PolygonCollider2D>().GetPath(0).Length);
		// Mass is expected to be 0.01 plus 0.002 per point, to four decimals: 50 points give 0.11.
		Assert.Equal(0.01f + 0.002f * Points.Count, draw.goLine.GetComponent<Rigidbody2D>().mass, 4);
		Assert.Equal(1, started);
		// The stop event's argument must be a List<Vector3> equal to the points with z set to 0.
		Assert.Equal(Points.Select(q => (Vector3)q), (List<Vector3>)stopped);
		Assert.Contains(Color.green, colors);
		Assert.Contains(Color.red, colors);
		// The help finger is expected to be destroyed once drawing happens; Unity's == null is
		// true for destroyed objects.
		Assert.True(finger == null);
	}

	[Fact]
	public void FirstLineIsFreeThenEachCostsOneDownToZero()
	{
		Scene();
		Text text = Stars();
		Frames(1);
		Assert.Equal("5", text.text);
		// x++ gives each vertical stroke its own column from -7 to -1; the count reads 5 after the
		// first (free) stroke, then drops by one each time and stays at 0, while all seven strokes
		// still make lines.
		int x = -7;
		foreach (string left in new[] { "5", "4", "3", "2", "1", "0", "0" })
		{
			Stroke(x, 2, x++, 3.5f, 10);
			Assert.Equal(left, text.text);
		}
		Assert.Equal(7, Lines().Length);
	}

	[Fact]
	public void StrokeFromInsideBoxBeginsWhereItLeavesIt()
	{
		Scene();
		List<Color> colors = Stroke(0, 0.5f, 3, 0.5f);
		Assert.Single(Lines());
		// A stroke that starts inside the box is expected to begin just past its right edge,
		// between x = 1.1 and 1.2, at the same height.
		Assert.InRange(Points[0].x, 1.1f, 1.2f);
		Assert.Equal(0.5f, Points[0].y, 3);
		// Frame 20 of 80 puts the pen at x = 0 + 3 * 0.25 = 0.75, still inside the box's
		// half-width of 1, so the pen point must be red there.
		Assert.Equal(Color.red, colors[20]);
	}

	[Fact]
	public void ClickWithoutMoveLeavesDot()
	{
		Scene();
		// With n = 0 this is one pressed frame at (-3, 2) and then the release.
		Stroke(-3, 2, -3, 2, 0);
		Assert.Single(Points);
		Assert.False(draw.goLine.GetComponent<LineRenderer>().enabled);
		Assert.False(draw.goLine.GetComponent<PolygonCollider2D>().enabled);
		// A single dot keeps mass 0.01, with the collider and renderer off and only the child
		// circle collider on.
		Assert.Equal(0.01f, draw.goLine.GetComponent<Rigidbody2D>().mass);
		Assert.True(draw.goLine.GetComponentInChildren<CircleCollider2D>().enabled);
	}

	[Fact]
	public void StrokeFromBelowMenuDrawsOnlyAboveIt()
	{
		Scene();
		// The stroke starts at y = -4.8, but the first recorded point is expected between -4 and
		// -3.9, so no points are recorded below that height.
		Stroke(-3, -4.8f, -3, -2);
		Assert.Single(Lines());
		Assert.InRange(Points[0].y, -4, -3.9f);
		Assert.True(Points.Last().y > -2.2f);
	}

	[Fact]
	public void NothingIsDrawnWhileInputIsLocked()
	{
		Scene();
		draw.lockInput = true;
		Stroke(-3, 2, 3, 2);
		Assert.Empty(Lines());
		// With input locked, no line object exists and the point list stays null.
		Assert.Null(Points);
	}

	[Fact]
	public void InQuestWorldEveryLineCosts()
	{
		// The world is set before Scene, so the first line already costs a star: 5 becomes 4.
		GameController.curWorld = LevelsWorlds.sQuest;
		Scene();
		Text text = Stars();
		Stroke(-3, 2, -3, 3, 10);
		Assert.Equal("4", text.text);
	}

	[Fact]
	public void StarTouchingTruckAddsOneAndGoes()
	{
		// No drawing scene is built here; the count starts at 5 and is expected to reach 6 after
		// the star next to the truck is taken.
		Text text = Stars();
		GameObject truck = Make<Truck>("Truck", typeof(BoxCollider2D)).gameObject;
		truck.transform.position = new Vector3(3, 0, 0);
		Star near = Make<Star>("Star", typeof(SpriteRenderer), typeof(Rigidbody2D));
		near.transform.position = new Vector3(3.8f, 0, 0);
		Star far = Make<Star>("Star", typeof(SpriteRenderer), typeof(Rigidbody2D));
		// After 0.6 s only the star at x = 3.8, next to the truck at x = 3, is gone; the one left
		// at the origin remains.
		Seconds(0.6f);
		Assert.Equal("6", text.text);
		Assert.True(near == null);
		Assert.True(far != null);
	}
}
