/*
 * Tests winning a level and the in-game controls. Scene builds a world's game scene with a
 * screenshot camera, a countdown text, a target at (6,-3), an empty cargo and a five-star win
 * dialog. For quests it is wired through GameSceneManager and a truck; for other worlds it goes
 * through GameController. Win parks the cargo on the target and records the counter's digits.
 * Other tests build the UI, a truck or a ship and check the scene buttons, Escape, the wheel
 * motors and drag flying.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WinTests : Play
{
	/// <summary>
	/// Filled in by Scene, UI and Ship during each test.
	/// </summary>
	GameObject cargo, dialog;
	WinDialog win;
	Text count;
	DrawLineManager draw;
	Screenshoot shot;
	GameUIHandle ui;

	static void Frame() => Engine.Frame();
	static string Scene() => SceneManager.GetActiveScene().name;

	GameUIHandle UI()
	{
		GameController g = Make<GameController>("Game");
		g.helpDialog = Make<Image>("Help");
		g.helpDialog.gameObject.SetActive(false);
		Draw();
		return ui = Make<GameUIHandle>("UI");
	}

	/// <summary>
	/// The pen is disabled; tests only read and set its lockInput.
	/// </summary>
	void Draw() => (draw = Make<DrawLineManager>("Draw")).enabled = false;

	// a world's game scene, cargo off the target
	void Scene(LevelsWorlds w, int level, int stars)
	{
		// Each call resets the engine and clears PlayerPrefs, so progress never carries from one
		// Scene call to the next.
		Engine.Reset();
		GameController.curWorld = w;
		GameController.curLevel = level;
		GameController.countStars = stars;
		Sounds();
		PlayerPrefs.DeleteAll();
		PlayerData.LoadData();
		shot = MainCamera().gameObject.AddComponent<Screenshoot>();
		shot.img = Make<Image>("Img");
		shot.doneIco = Make<Image>("Ico");
		count = Make<EndGameCounter>("Count", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		cargo = new GameObject("Cargo");
		TargetPosition t = Make<TargetPosition>("Target", typeof(SpriteRenderer));
		t.dotedView = t.GetComponent<SpriteRenderer>();
		t.transform.position = new Vector3(6, -3, 0);
		win = Make<WinDialog>("Win");
		dialog = win.gameObject;
		win.levelNumber = Make<Text>("N");
		win.stars = Child(dialog, "Stars");
		win.stars.AddComponent<Text>();
		// The five stars start fully transparent; Lit counts those whose alpha is above 0.99.
		for (int i = 0; i < 5; i++)
		{
			GameObject s = Child(win.stars, "S");
			s.AddComponent<RectTransform>();
			s.AddComponent<GameStar>().image = s.AddComponent<Image>();
			s.GetComponent<Image>().color = new Color(1, 1, 1, 0);
		}
		dialog.SetActive(false);
		// Quest levels are wired through GameSceneManager and need a Truck; other worlds use
		// GameController's cargo and winDialog.
		if (w == LevelsWorlds.sQuest)
		{
			Draw();
			t.target = cargo.transform;
			Make<Truck>("Truck");
			Make<GameSceneManager>("GSM").endGameDialog = dialog;
		}
		else
		{
			UI();
			GameController.instance.cargo = cargo;
			GameController.instance.winDialog = dialog;
		}
		Frame();
	}

	// cargo on the target; the digits shown
	string Win(float s)
	{
		cargo.transform.position = new Vector3(6, -3, 0);
		string seen = "";
		// Runs s/0.02 frames, for example 165 for 3.3 seconds; a digit is appended only when the
		// text seen so far doesn't already end with it, so "123" means the count went 1, 2, 3.
		for (int i = 0; i < s / 0.02f; i++)
		{
			Frame();
			if (count.enabled && !seen.EndsWith(count.text)) seen += count.text;
		}
		return seen;
	}

	int Lit() => win.stars.GetComponentsInChildren<GameStar>().Count(s => s.image.color.a > 0.99f);

	/// <summary>
	/// One digit per level from 1 to 10, taken from the access enum; as the asserts read it, 0 is
	/// close, 1 open and 2 done.
	/// </summary>
	static string Open(LevelData[] d) => string.Concat(d.Skip(1).Take(10).Select(l => (int)l.access));

	[Fact]
	public void CargoHeldOnTargetWinsTheLevel()
	{
		Scene(LevelsWorlds.ground, 3, 3);
		Assert.Equal("123", Win(3.3f));
		Assert.True(dialog.activeSelf);
		Assert.Equal("3", win.levelNumber.text);
		Assert.NotNull(shot.img.sprite);
		// The win locks the pen and takes a screenshot.
		Assert.True(draw.lockInput);
		Assert.Equal(LevelAccessType.done, PlayerData.levelsData[3].access);
		Assert.Equal(3, PlayerData.levelsData[3].stars);
		// Level 1 open, level 3 done and level 4 opened give 1021000000.
		Assert.Equal("1021000000", Open(PlayerData.levelsData));
		// The stars light in turn: one at once, two after 1 second, three after 4.
		Assert.Equal(1, Lit());
		Seconds(1);
		Assert.Equal(2, Lit());
		Seconds(3);
		Assert.Equal(3, Lit());
	}

	[Fact]
	public void WinKeepsHigherScoreAndOpensLevelsByWorld()
	{
		Scene(LevelsWorlds.ground, 4, 2);
		// Set after Scene's LoadData; the 2-star win keeps the higher 5.
		PlayerData.levelsData[4].stars = 5;
		Win(4);
		Assert.Equal(5, PlayerData.levelsData[4].stars);
		Assert.Equal("1002100000", Open(PlayerData.levelsData));
		Scene(LevelsWorlds.ground, 5, 2);
		Win(4);
		// Scene cleared the level 4 win; winning ground level 5 opens levels 2 to 4 and marks 5
		// done.
		Assert.Equal("1111200000", Open(PlayerData.levelsData));
		Scene(LevelsWorlds.underwater, 1, 2);
		Win(4);
		// Winning underwater level 1 opens only level 2; winning underwater or space level 2 opens
		// levels 3 to 5.
		Assert.Equal("2100000000", Open(PlayerData.underwaterLevelsData));
		Scene(LevelsWorlds.underwater, 2, 2);
		Win(4);
		Assert.Equal("1211100000", Open(PlayerData.underwaterLevelsData));
		Scene(LevelsWorlds.space, 2, 2);
		Win(4);
		Assert.Equal("1211100000", Open(PlayerData.spaceLevelsData));
	}

	[Fact]
	public void LeavingTheTargetStopsTheCount()
	{
		Scene(LevelsWorlds.ground, 3, 3);
		Assert.Equal("12", Win(1.5f));
		cargo.transform.position = Vector3.zero;
		Seconds(5);
		// With the cargo moved off, the counter stays at 2, and there is no win, screenshot, input
		// lock or saved access.
		Assert.Equal("2", count.text);
		Assert.False(dialog.activeSelf);
		Assert.Null(shot.tex);
		Assert.False(draw.lockInput);
		Assert.False(PlayerPrefs.HasKey("LevelAccess3"));
	}

	[Fact]
	public void QuestWinOpensNextQuestLevel()
	{
		Scene(LevelsWorlds.sQuest, 2, 3);
		Assert.Equal("12", Win(1.5f));
		cargo.transform.position = Vector3.zero;
		Seconds(8);
		// Back on the target, the count starts again from 1 and finishes.
		Assert.Equal("123", Win(4));
		Assert.True(dialog.activeSelf);
		Assert.Equal("3", win.stars.GetComponent<Text>().text);
		Assert.Equal(3, PlayerData.sQuestLevelsData[2].stars);
		Assert.Equal("1210000000", Open(PlayerData.sQuestLevelsData));
	}

	[Fact]
	public void GameButtonsGoWhereTheySay()
	{
		GameController.curWorld = LevelsWorlds.underwater;
		GameController.curLevel = 5;
		// Next from underwater level 5 loads the underwater scene at level 6.
		UI().OnButtonNext();
		Frame();
		Assert.Equal("UnderwaterScene", Scene());
		Assert.Equal(6, GameController.curLevel);
		GameController.isTestMode = true;
		UI();
		Frame();
		ui.OnButtonRestart();
		Frame();
		// Restart reloads the same scene, destroys the UI and counts one restart; Home then goes
		// to the world's level list and clears that count.
		Assert.True(ui == null);
		Assert.Equal("UnderwaterScene", Scene());
		Assert.Equal(1, GameController.countRestarts);
		UI().OnButtonHome();
		Frame();
		Assert.Equal("UnderwaterLevelsScene", Scene());
		Assert.Equal(0, GameController.countRestarts);
		GameController.curWorld = LevelsWorlds.space;
		UI();
		Input.PressKey(KeyCode.Escape);
		Frame();
		// Escape on a space level returns to the space level list.
		Assert.Equal("SpaceLevelsScene", Scene());
	}

	[Fact]
	public void NextStopsAtTheWorldsLastLevel()
	{
		GameController.curWorld = LevelsWorlds.space;
		GameController.curLevel = 50;
		UI().OnButtonNext();
		Frame();
		// Level 50 is the last space level: Next keeps the number and reloads the same scene.
		Assert.Equal(50, GameController.curLevel);
		Assert.Equal("SpaceScene", Scene());
	}

	[Fact]
	public void EscapeClosesOpenHelpFirst()
	{
		UI();
		Frame();
		ui.OnButtonHelp();
		Assert.True(draw.lockInput);
		Input.PressKey(KeyCode.Escape);
		Frame();
		Assert.False(GameController.instance.helpDialog.gameObject.activeSelf);
		Assert.False(draw.lockInput);
		// Escape only closed help and unlocked the pen; no scene was loaded.
		Assert.Equal("", Scene());
	}

	WheelJoint2D[] Truck()
	{
		Sounds();
		PlayerData.LoadData();
		Truck t = Make<Truck>("Truck");
		// Two wheel joints as children of the truck.
		return new[] { 0, 1 }.Select(i => Child(t.gameObject, "W").AddComponent<WheelJoint2D>()).ToArray();
	}

	void Speed(WheelJoint2D[] w, float v, bool sound)
	{
		Assert.All(w, j => Assert.Equal(v, j.motor.motorSpeed));
		Assert.Equal(sound, SoundManager.instance.truckMove.isPlaying);
	}

	[Fact]
	public void MoveButtonsTurnTheWheels()
	{
		WheelJoint2D[] w = Truck();
		UI();
		Frame();
		ui.OnStartMoveButton((int)DurectionTruck.left);
		// Left runs both wheels at 200 and right at -200, each with the truck sound; stopping sets
		// 0 and silences it.
		Speed(w, 200, true);
		ui.OnStartMoveButton((int)DurectionTruck.right);
		Speed(w, -200, true);
		ui.OnStopMoveButton((int)DurectionTruck.right);
		Speed(w, 0, false);
	}

	[Fact]
	public void MoveButtonsDoNothingWhileInputLocked()
	{
		WheelJoint2D[] w = Truck();
		Rigidbody2D rb = Ship();
		// Set after Ship has created the UI and the pen.
		draw.lockInput = true;
		ui.OnStartMoveButton((int)DurectionTruck.left);
		ui.OnSpaceMoveButton((int)DurectionTruck.up);
		Speed(w, 0, false);
		Assert.Equal(Vector2.zero, rb.velocity);
	}

	/// <summary>
	/// The ship's single engine, kept so tests can check its fire and rotation.
	/// </summary>
	SpaceEngine engine;

	Rigidbody2D Ship()
	{
		MainCamera();
		UI();
		SpaceControll c = Make<SpaceControll>("Control");
		// Drag offsets are measured from this point.
		c.transform.position = new Vector3(5, -3, 0);
		c.arrowsView = new GameObject("Arrows");
		SpaceTruck s = Make<SpaceTruck>("Ship", typeof(Rigidbody2D));
		engine = Child(s.gameObject, "Engine").AddComponent<SpaceEngine>();
		engine.engineTarget = new GameObject("T");
		engine.fire = Child(engine.gameObject, "Fire");
		s.engines = new[] { engine };
		Frame();
		return s.GetComponent<Rigidbody2D>();
	}

	static void Drag(params float[] xs)
	{
		foreach (float x in xs)
		{
			// Each x is an offset from the control at (5,-3), turned into a screen point; the
			// mouse stays held across the frames.
			Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(5 + x, -3, 0));
			Input.mouseHeld = true;
			Frame();
		}
	}

	static void Release()
	{
		Input.mouseHeld = false;
		Frame();
	}

	[Fact]
	public void DraggingTheControlFliesTheShip()
	{
		Transform stone = Make<SpaceStone>("Stone").transform;
		sBlockImpulse b = Make<sBlockImpulse>("Block", typeof(Rigidbody2D));
		b.startVelocity = new Vector3(1, 2, 0);
		Rigidbody2D rb = Ship();
		// One frame in, the stone has turned 1 degree and the block has taken its start velocity.
		Assert.Equal(1, stone.eulerAngles.z, 3);
		Assert.Equal(new Vector2(1, 2), b.GetComponent<Rigidbody2D>().velocity);
		Drag(0, 2);
		// Dragging 2 units right gives velocity (1,0), lights the engine and turns it to 270
		// degrees.
		Assert.Equal(new Vector2(1, 0), rb.velocity);
		Assert.True(engine.fire.activeSelf);
		Assert.Equal(270, engine.transform.eulerAngles.z, 3);
		Release();
		Seconds(0.5f);
		// After release the speed grows to (2,0) within half a second, then falls to zero by 2.1
		// seconds with the fire off.
		Assert.Equal(new Vector2(2, 0), rb.velocity);
		Seconds(1.6f);
		Assert.Equal(Vector2.zero, rb.velocity);
		Assert.False(engine.fire.activeSelf);
		ui.OnSpaceMoveButton((int)DurectionTruck.up);
		// The up button sets the velocity to (0,10) directly.
		Assert.Equal(new Vector2(0, 10), rb.velocity);
	}

	[Fact]
	public void DragIgnoredWhileDrawingOrHelpOpen()
	{
		Rigidbody2D rb = Ship();
		// Drags are ignored from the start-draw event until the stop-draw event.
		EventManager.SetEvent(DrawLineManager.eOnStartDraw, null);
		Drag(0, 2);
		Release();
		EventManager.SetEvent(DrawLineManager.eOnstopDraw, null);
		// A HelpPanel in the scene also blocks dragging until it is made inactive.
		GameObject help = Make<HelpPanel>("Help").gameObject;
		Drag(0, 2);
		Release();
		Assert.Equal(Vector2.zero, rb.velocity);
		help.SetActive(false);
		Drag(0, 2);
		Assert.Equal(new Vector2(1, 0), rb.velocity);
	}
}
