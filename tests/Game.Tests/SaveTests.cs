/*
 * Drives save and restore on the quest scene. Layout builds a pen, level 99 with two crates, a
 * star, a truck, cargo, a figure, a star counter and the disk dialog. Strokes drawn with the
 * simulated mouse become lines. A snapshot taken at save time is compared with the scene after
 * objects move and are restored, and again after the scene is reloaded and rebuilt. Other tests
 * check the load button and that a save of another type is refused.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : Play
{
	GameSceneManager game;
	DiskDialog disk;
	Text stars;
	GameObject truck, cargo, figure;

	static GameObject Shape(GameObject go, GOType type, float x, float y)
	{
		go.tag = "LevelShape";
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<RestorebleObject>().type = type;
		return go;
	}

	static GameObject Body(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<Rigidbody2D>();
		return go;
	}

	/// <summary>
	/// Every test starts with the scene laid out; the restore test calls Layout again after a scene
	/// load.
	/// </summary>
	public SaveTests() => Layout();

	// the quest scene, with two crates that level 99 loads
	void Layout()
	{
		Pen();
		GameObject crate = Shape(Engine.Prefab("Crate"), GOType.figure, 0, 0);
		Engine.Register("Prefabs/Crate", crate);
		GameLevel level = ScriptableObject.CreateInstance<GameLevel>();
		// Two crates at x=1 and x=3 on y=-3; Crates() sorts by x, so index 1 is the one at (3,-3).
		level.levelShapes = new[] { 1, 3 }.Select(x => new StaticShape { prefabPath = "Crate", position = new Vector3(x, -3, 0), rotation = Quaternion.identity, scale = Vector3.one }).ToArray();
		Engine.Register("Level99", level);
		// Switched off here, unlike Play's default.
		GameController.isTestMode = false;

		GameObject star = Engine.Prefab("Star");
		star.AddComponent<SpriteRenderer>();
		star.AddComponent<Star>();
		Engine.Register("Prefabs/Star", Shape(star, GOType.star, 0, 0));
		((GameObject)UnityEngine.Object.Instantiate(star)).transform.position = new Vector3(5, 3, 0);
		truck = Shape(Body("Truck"), GOType.truck, -6, -3);
		cargo = Shape(Body("Cargo"), GOType.cargo, -6, -2);
		figure = Shape(Body("Figure"), GOType.figure, 5, -2);

		game = Make<GameSceneManager>("Game");
		stars = Child(Make<GameSceneStars>("Stars").gameObject, "Count").AddComponent<Text>();
		disk = Make<DiskDialog>("Disk");
		disk.dialog = new GameObject("Dialog");
		disk.fader = Make<Image>("Fader");
		disk.load = Make<Button>("Load");
		Frames(2);
	}

	/// <summary>
	/// Holds the mouse and sweeps x from -3 to 3 in 0.1 steps at height y, one frame per point,
	/// then releases with one more frame.
	/// </summary>
	static void Stroke(float y)
	{
		Input.mouseHeld = true;
		for (float x = -3; x <= 3; x += 0.1f)
		{
			Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
			Frames(1);
		}
		Input.mouseHeld = false;
		Frames(1);
	}

	static GameObject[] Crates() => GameObject.FindGameObjectsWithTag("LevelShape").Where(g => g.name.StartsWith("Crate")).OrderBy(g => g.transform.position.x).ToArray();

	/// <summary>
	/// Ordered by each line's first point y, so strokes at heights 1, 2 and 3 always compare in the
	/// same order.
	/// </summary>
	static LineRenderer[] Lines() => UnityEngine.Object.FindObjectsOfType<LineRenderer>().OrderBy(l => l.GetPosition(0).y).ToArray();

	/// <summary>
	/// Both end points, the body mass and the collider state are enough to tell whether a restored
	/// line matches the drawn one.
	/// </summary>
	static string Shot(LineRenderer l) => $"{l.GetPosition(0)} {l.GetPosition(l.positionCount - 1)} {l.GetComponent<Rigidbody2D>().mass} {l.GetComponent<PolygonCollider2D>().enabled}";

	[Fact]
	public void RestoreBringsBackTheSavedGame()
	{
		Stroke(1);
		Stroke(2);
		string[] saved = Lines().Select(Shot).ToArray();
		GameObject[] crates = Crates();
		// The crates are moved off their level positions so the later reload shows that the save
		// carries them.
		crates[0].transform.position = new Vector3(2, -1, 0);
		crates[1].transform.position = new Vector3(4, -1, 0);
		disk.Show(true);
		game.OnSaveGame();
		Assert.False(disk.dialog.activeSelf);
		// Saving hides the dialog and stores a non-empty string for the current level.
		Assert.NotEqual(string.Empty, PlayerData.LoadLongLevel(GameController.curLevel));

		Stroke(3);
		Assert.Equal("3", stars.text);
		foreach (GameObject go in new[] { truck, cargo, figure }) go.transform.position += new Vector3(1, 1, 0);
		UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<Star>().gameObject);
		disk.Show(true);
		game.OnRestoreGame();

		Assert.Equal(new Vector3(-6, -3, 0), truck.transform.position);
		Assert.Equal(new Vector3(-6, -2, 0), cargo.transform.position);
		Assert.Equal(new Vector3(5, -2, 0), figure.transform.position);
		Assert.Equal(saved, Lines().Select(Shot).ToArray());
		Assert.Equal(new Vector3(5, 3, 0), UnityEngine.Object.FindObjectOfType<Star>().transform.position);
		// After restore the star count is 4, and the label matches it.
		Assert.Equal(4, GameController.countStars);
		Assert.Equal("4", stars.text);
		Assert.False(disk.dialog.activeSelf);

		// After the scene reloads and is rebuilt, the crates sit at their level positions until
		// the save is restored.
		UnityEngine.SceneManagement.SceneManager.LoadScene("QuestOnTheGround");
		Frames(1);
		Layout();
		Assert.Equal(new Vector3(3, -3, 0), Crates()[1].transform.position);
		game.OnRestoreGame();
		Assert.Equal(new[] { new Vector3(2, -1, 0), new Vector3(4, -1, 0) }, Crates().Select(c => c.transform.position));
		Assert.Equal(saved, Lines().Select(Shot).ToArray());
	}

	[Fact]
	public void LoadIsEnabledOnlyOnceASaveExists()
	{
		disk.Show(true);
		Assert.False(disk.load.interactable);
		game.OnSaveGame();
		disk.Show(true);
		Assert.True(disk.load.interactable);
	}

	[Fact]
	public void BinderRefusesAForeignType()
	{
		MemoryStream ms = new MemoryStream();
		// A List<int> is written with BinaryFormatter and stored as this level's save.
		new BinaryFormatter().Serialize(ms, new System.Collections.Generic.List<int> { 1 });
		PlayerData.SaveLongLevel(Convert.ToBase64String(ms.ToArray()), GameController.curLevel);
		// Restore throws instead of loading a type the save does not use.
		Assert.Throws<SerializationException>(() => game.OnRestoreGame());
	}
}
