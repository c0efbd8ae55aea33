/*
 * Tests level building and loading, and the level editor. BuildLevel registers a Box prefab under
 * Prefabs/Box and places two tagged shapes, one named as a Unity copy. A GameLevel is built from
 * them, and then the shapes are destroyed so that only a later load can bring them back. Load
 * tests register the built level under a resource name before asking LevelLoader for it, and
 * AssertPlaced checks the result with the shapes ordered by x. Editor tests build a camera, a
 * button bar and an EditorController, move the mouse in world coordinates converted to screen
 * points, and hold edit buttons for timed spans so that growth, shrinking and turning can be
 * measured.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
	// Two editor-scene shapes (one named as Unity names copies), built into a level, then cleared.
	static GameLevel BuildLevel()
	{
		GameObject box = Engine.Prefab("Box");
		Engine.Register("Prefabs/Box", box);
		box.tag = "LevelShape";
		// Both objects must map back to the Box prefab for the loaded level to hold two boxes,
		// even though this name carries the "(Clone)" suffix.
		GameObject a = new GameObject("Box(Clone)") { tag = "LevelShape" };
		a.transform.position = new Vector3(1, 2, 0);
		a.transform.rotation = Quaternion.Euler(0, 0, 30);
		a.transform.localScale = new Vector3(2, 3, 1);
		new GameObject("Box") { tag = "LevelShape" }.transform.position = new Vector3(-4, 0, 0);
		GameLevel level = ScriptableObject.CreateInstance<GameLevel>();
		level.Build();
		foreach (GameObject g in Shapes()) UnityEngine.Object.Destroy(g);
		return level;
	}

	/// <summary>
	/// Sorting by x puts the shape at -4 first and the moved, turned, scaled one at index 1.
	/// </summary>
	static GameObject[] Shapes() => GameObject.FindGameObjectsWithTag("LevelShape").OrderBy(g => g.transform.position.x).ToArray();

	static void AssertPlaced()
	{
		GameObject[] s = Shapes();
		Assert.Equal(2, s.Length);
		Assert.Equal(new Vector3(1, 2, 0), s[1].transform.position);
		// The 30 degree turn must survive building and loading, to three decimals.
		Assert.Equal(30, s[1].transform.eulerAngles.z, 3);
		Assert.Equal(new Vector3(2, 3, 1), s[1].transform.localScale);
	}

	[Fact]
	public void LevelLoadPlacesTheEditorsShapes()
	{
		Engine.Register("Level3", BuildLevel());
		LevelLoader.LoadLevel(3, LevelsWorlds.ground);
		AssertPlaced();
		// Loading is expected to record the level number in PlayerData.lastOpenedLevel.
		Assert.Equal(3, PlayerData.lastOpenedLevel.level);
	}

	[Theory]
	[InlineData(LevelsWorlds.underwater, 1000)]
	[InlineData(LevelsWorlds.space, 2000)]
	[InlineData(LevelsWorlds.sQuest, 4000)]
	public void WorldsReadTheirOffsetLevel(LevelsWorlds world, int offset)
	{
		// The level is read from the name with the world's offset added: space level 5 comes from
		// Level2005.
		Engine.Register("Level" + (5 + offset), BuildLevel());
		LevelLoader.LoadLevel(5, world);
		AssertPlaced();
		Assert.Equal(world, PlayerData.lastOpenedLevel.world);
	}

	[Fact]
	public void LoadsByName()
	{
		Engine.Register("Editor1", BuildLevel());
		LevelLoader.LoadLevel("Editor1");
		AssertPlaced();
	}

	[Theory]
	[InlineData(typeof(GameController))]
	[InlineData(typeof(GameSceneManager))]
	public void GameScenesLoadLevelAtStartOutsideTestMode(Type scene)
	{
		// Space level 2 maps to Level2002; while GameController.isTestMode keeps its current value
		// the scene must load nothing, and only after it is set false does a new component load
		// both shapes.
		Engine.Register("Level2002", BuildLevel());
		GameController.curLevel = 2;
		GameController.curWorld = LevelsWorlds.space;
		new GameObject("Test").AddComponent(scene);
		Frames(1);
		Assert.Empty(Shapes());
		GameController.isTestMode = false;
		new GameObject("Game").AddComponent(scene);
		Frames(1);
		Assert.Equal(2, Shapes().Length);
	}

	// Editor scene: camera, buttons bar, controller with its input.
	static EditorController Editor()
	{
		MainCamera();
		GameObject bar = new GameObject("Bar");
		bar.AddComponent<EditorButtons>();
		EditorController ec = Make<EditorController>("Editor", typeof(InputSystem));
		ec.objectSelectColor = Color.red;
		// Delete starts disabled, so the later checks show selection switching it on and off.
		Child(bar, "Delete").AddComponent<Button>().interactable = false;
		return ec;
	}

	static GameObject Shape(GameObject go, string tag, float x = 0)
	{
		go.tag = tag;
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	static void Move(float x, float y) { Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); Frames(1); }

	// Press at (x, y), drag by (dx, dy), release.
	static void Drag(float x, float y, float dx = 0, float dy = 0) { Input.mouseHeld = true; Move(x, y); Move(x + dx, y + dy); Input.mouseHeld = false; Frames(1); }

	/// <summary>
	/// The extra 0.2 s after release lets any change still running settle before the caller
	/// asserts.
	/// </summary>
	static void Hold(EditorController ec, int button, float s) { ec.OnEditButtonDown(button); Seconds(s); ec.OnEditButtonUp(); Seconds(0.2f); }

	[Fact]
	public void EditorAddsMovesScalesTurnsDeletes()
	{
		EditorController ec = Editor();
		ListStaticObject item = Make<ListStaticObject>("Item", typeof(Button));
		item.sObjectPref = Shape(Engine.Prefab("Box"), "LevelShape");
		item.sObjectPref.AddComponent<Rigidbody2D>();
		item.sObjectPref.AddComponent<HingeJoint2D>();
		Frames(1);
		// Clicking the list item is expected to add a copy, selected, at (0, 0, -1), with a
		// kinematic body, a disabled hinge and the selection colour.
		item.GetComponent<Button>().onClick.Invoke();
		GameObject box = EditorController.selectedObject;
		Assert.Equal(new Vector3(0, 0, -1), box.transform.position);
		Assert.True(box.GetComponent<Rigidbody2D>().isKinematic && !box.GetComponent<HingeJoint2D>().enabled);
		Assert.Equal(Color.red, box.GetComponent<SpriteRenderer>().color);
		// Dragging by (1, 2) moves the object by the same amount and keeps z = -1.
		Drag(0, 0, 1, 2);
		Assert.Equal(new Vector3(1, 2, -1), box.transform.position);
		// Button 0 held 0.5 s grows both axes past 1.3; button 2 held 0.3 s turns the object
		// between 1.5 and 5 degrees.
		Hold(ec, 0, 0.5f);
		Assert.True(box.transform.localScale.x > 1.3f && box.transform.localScale.y > 1.3f);
		Hold(ec, 2, 0.3f);
		Assert.InRange(box.transform.eulerAngles.z, 1.5f, 5);
		ec.OnDeleteObject();
		Assert.True(box == null);
	}

	[Fact]
	public void ClickSelectsButtonsOnlyForChangeableNothingKeeps()
	{
		Editor();
		// One shape may be changed and one is tagged NotChangeable, at x = -3 and x = 3 so that
		// clicks pick them apart.
		GameObject shape = Shape(new GameObject("A"), "LevelShape", -3), fix = Shape(new GameObject("B"), "NotChangeable", 3);
		Button delete = GameObject.Find("Delete").GetComponent<Button>();
		Drag(-3, 0);
		Assert.Equal(shape, EditorController.selectedObject);
		Assert.Equal(Color.red, shape.GetComponent<SpriteRenderer>().color);
		Assert.True(delete.interactable);
		Drag(3, 0);
		Assert.Equal(fix, EditorController.selectedObject);
		// Selecting another object restores the old one's white colour, and a NotChangeable
		// selection turns Delete off.
		Assert.Equal(Color.white, shape.GetComponent<SpriteRenderer>().color);
		Assert.False(delete.interactable);
		// A click on empty space at (0, -3) keeps the previous selection.
		Drag(0, -3);
		Assert.Equal(fix, EditorController.selectedObject);
	}

	[Theory]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void ScaleFollowsTogglesAndStopsOnRelease(bool high, bool width)
	{
		EditorController ec = Editor();
		(ec.toggleHigh = new GameObject("H").AddComponent<Toggle>()).isOn = high;
		(ec.toggleWidth = new GameObject("W").AddComponent<Toggle>()).isOn = width;
		Transform t = Shape(new GameObject("A"), "LevelShape").transform;
		// Dragging on the shape without moving selects it before the scale button is held.
		Drag(0, 0);
		Hold(ec, 1, 0.25f);
		Vector3 s = t.localScale;
		// Button 1 held 0.25 s shrinks only the axes whose toggles are on, below 0.85, and the
		// scale must not change in the 0.5 s after release.
		Assert.Equal(width, s.x < 0.85f);
		Assert.Equal(high, s.y < 0.85f);
		Seconds(0.5f);
		Assert.Equal(s, t.localScale);
	}

	[Fact]
	public void PanelsSlideOpenAndShut()
	{
		ObjectPanel a = Make<ObjectPanel>("A", typeof(RectTransform));
		EditorSystemPanel b = Make<EditorSystemPanel>("B", typeof(RectTransform));
		// With the open point at 100, the first ChangePosition is expected to slide both panels to
		// x = 100 within 0.6 s and the second to slide them back to 0.
		a.openPositionPoint = b.openPositionPoint = 100;
		Frames(1);
		foreach (float x in new[] { 100f, 0f })
		{
			a.ChangePosition();
			b.ChangePosition();
			Seconds(0.6f);
			Assert.Equal(x, a.transform.position.x);
			Assert.Equal(x, b.transform.position.x);
		}
	}

	// The UI event system: a click comes in a frame's Update.
	class Clicker : MonoBehaviour
	{
		public Action click;
		/// <summary>
		/// The action is invoked once and then cleared, so a click fires in exactly one Update.
		/// </summary>
		void Update() { click?.Invoke(); click = null; }
	}

	[Fact]
	public void SaveGrabsScreenshotWithRedLine()
	{
		MainCamera().gameObject.AddComponent<Screenshoot>();
		EditorSystemPanel panel = Make<EditorSystemPanel>("P", typeof(RectTransform));
		panel.sr = new GameObject("S").AddComponent<SpriteRenderer>();
		// After two frames the saved sprite's texture must have a red pixel at (7, 200) and a
		// black pixel just above it.
		Make<Clicker>("E").click = panel.OnButtonSave;
		Frames(2);
		Texture2D tex = panel.sr.sprite.texture;
		Assert.Equal(Color.red, tex.GetPixel(7, 200));
		Assert.Equal(Color.black, tex.GetPixel(7, 201));
	}
}
