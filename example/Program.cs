// The start: plays Unity's part for the ground game scene. It lays the scene out as the scene file
// would, loads level 1 through LevelLoader, draws a line around the obstacle with the mouse,
// puts the cargo on the target and plays frames until the win dialog shows the stars.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		return go;
	}

	static string Progress() => $"level 1: {PlayerData.levelsData[1].access} with {PlayerData.levelsData[1].stars} stars, level 2: {PlayerData.levelsData[2].access}";

	static void Main()
	{
		// Walks up from the binary's folder until one holds src/Game.csproj, then runs from src,
		// so Resources.Load finds Assets/Resources and PlayerPrefs lands in src/PersistentData.
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "src", "Game.csproj"))) dir = Path.GetDirectoryName(dir);
		Directory.SetCurrentDirectory(Path.Combine(dir, "src"));

		// assets: the level's obstacle prefab and level 1
		GameObject box = Engine.Prefab("Box");
		box.tag = "LevelShape";
		box.AddComponent<BoxCollider2D>();
		box.AddComponent<SpriteRenderer>();
		// Resources.Load falls back to these registered assets when no file of that name exists
		// under Assets/Resources.
		Engine.Register("Prefabs/Box", box);
		GameLevel level = ScriptableObject.CreateInstance<GameLevel>();
		level.levelShapes = new[] { new StaticShape { prefabPath = "Box", position = Vector3.zero, rotation = Quaternion.identity, scale = new Vector3(2, 2, 1) } };
		Engine.Register("Level1", level);

		// the line prefab: renderer, collider and body, with its two end points
		GameObject linePrefab = Engine.Prefab("Line");
		linePrefab.AddComponent<LineRenderer>();
		linePrefab.AddComponent<PolygonCollider2D>().SetPath(0, new Vector2[0]);
		linePrefab.AddComponent<Rigidbody2D>();
		foreach (string end in new[] { "Begin", "End" })
		{
			GameObject point = Make(end, linePrefab.transform);
			point.AddComponent<SpriteRenderer>();
			point.AddComponent<CircleCollider2D>().enabled = false;
		}

		// the scene
		SoundManager sound = Make("SoundManager").AddComponent<SoundManager>();
		sound.music = new[] { sound.gameObject.AddComponent<AudioSource>() };
		sound.music[0].clip = new AudioClip { length = 60 };
		sound.sound = sound.gameObject.AddComponent<AudioSource>();
		sound.truckMove = sound.gameObject.AddComponent<AudioSource>();
		PlayerData.LoadData();
		Console.WriteLine("Progress before: " + Progress());

		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		// At z -10 the camera sees z 0: WorldToScreenPoint gives screen z 10, and x and y map at
		// 10/480 world units per pixel around the 800×480 screen centre.
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		Screenshoot shot = camera.AddComponent<Screenshoot>();
		shot.img = Make("Screenshot").AddComponent<Image>();
		shot.doneIco = Make("DoneIco").AddComponent<Image>();

		GameObject drawing = Make("DrawLineManager");
		drawing.AddComponent<PathfinderController>();
		drawing.AddComponent<InputSystem>();
		DrawLineManager draw = drawing.AddComponent<DrawLineManager>();
		draw.DrawLinePrefab = linePrefab;
		draw.menuPosition = Make("MenuLine").transform;
		draw.menuPosition.position = new Vector3(0, -4, 0);
		draw.extCamera = Make("Magnifier");

		GameObject truck = Make("Truck");
		truck.AddComponent<BoxCollider2D>();
		truck.AddComponent<Rigidbody2D>();
		truck.AddComponent<Truck>();
		truck.transform.position = new Vector3(-6, -3, 0);
		GameObject cargo = Make("Cargo");
		cargo.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		cargo.AddComponent<Rigidbody2D>();
		cargo.transform.position = new Vector3(-6, -2, 0);

		TargetPosition target = Make("TargetPosition").AddComponent<TargetPosition>();
		target.transform.position = new Vector3(6, -3, 0);
		target.dotedView = target.gameObject.AddComponent<SpriteRenderer>();
		target.colorOnTarget = Color.green;

		GameObject counter = Make("EndGameCounter");
		counter.AddComponent<RectTransform>();
		counter.AddComponent<Text>();
		counter.AddComponent<EndGameCounter>();

		GameObject stars = Make("GameSceneStars");
		stars.AddComponent<GameSceneStars>();
		Text starsText = Make("Count", stars.transform).AddComponent<Text>();

		GameObject win = Make("WinDialog");
		win.AddComponent<Image>();
		WinDialog winDialog = win.AddComponent<WinDialog>();
		winDialog.levelNumber = Make("LevelNumber", win.transform).AddComponent<Text>();
		winDialog.stars = Make("Stars", win.transform);
		for (int i = 0; i < 5; i++)
		{
			GameObject star = Make("Star" + i, winDialog.stars.transform);
			star.AddComponent<RectTransform>();
			star.AddComponent<GameStar>().image = star.AddComponent<Image>();
			star.GetComponent<Image>().color = new Color(1, 1, 1, 0);
		}
		// WinDialog was added while the object was live, so any Awake and OnEnable it has already
		// ran; hiding it now calls its OnDisable.
		win.SetActive(false);

		// These statics must be set before AddComponent<GameController>, because the object is
		// live and its Awake and OnEnable run inside that call.
		GameController.curWorld = LevelsWorlds.ground;
		GameController.curLevel = 1;
		GameController.isTestMode = false;
		GameController game = Make("GameController").AddComponent<GameController>();
		game.cargo = cargo;
		game.winDialog = win;
		game.helpDialog = Make("HelpDialog").AddComponent<Image>();
		game.helpDialog.gameObject.SetActive(false);

		// The first frame runs every Start; the lookup below needs the level spawned within these
		// two frames, and First() throws if no LevelShape object is live.
		Engine.Frames(2);
		GameObject obstacle = GameObject.FindGameObjectsWithTag("LevelShape").First();
		Console.WriteLine($"Level 1 loaded: obstacle at {obstacle.transform.position}, scale {obstacle.transform.localScale}");

		// a pen stroke from left of the obstacle to right of it, straight through it
		Camera cam = Camera.main;
		// World (-3, 0) maps to screen (256, 240, 10): -3 / (10/480) = -144 pixels from the centre
		// x of 400.
		Input.mousePosition = cam.WorldToScreenPoint(new Vector3(-3, 0, 0));
		// Setting mouseHeld before the frame makes BeginFrame report GetMouseButtonDown for
		// exactly this one frame.
		Input.mouseHeld = true;
		Engine.Frame();
		// About 80 frames, one per 0.1 world units (4.8 pixels); float accumulation may stop the
		// loop just short of x = 5.
		for (float x = -3; x <= 5; x += 0.1f)
		{
			Input.mousePosition = cam.WorldToScreenPoint(new Vector3(x, 0, 0));
			Engine.Frame();
		}
		// The following frame reports GetMouseButtonUp once, which ends the stroke.
		Input.mouseHeld = false;
		Engine.Frame();

		LineRenderer line = draw.goLine.GetComponent<LineRenderer>();
		Console.WriteLine("Line points: " + string.Join(" ", draw.pController.linePoints));
		Console.WriteLine($"Line renderer: {line.positionCount} positions; lowest y {Enumerable.Range(0, line.positionCount).Min(i => line.GetPosition(i).y):F2}; mass {draw.goLine.GetComponent<Rigidbody2D>().mass:F3}");
		Console.WriteLine("Stars after the first line: " + starsText.text);

		// the truck brings the cargo onto the target
		cargo.transform.position = target.transform.position;
		// At most 1000 frames (20 s at 0.02 s each); stops once the dialog is active and the
		// number of stars at full alpha equals GameController.countStars. All five stars start at
		// alpha 0.
		for (int i = 0; i < 1000 && !(win.activeSelf && winDialog.stars.GetComponentsInChildren<Image>().Count(s => s.color.a > 0.99f) == GameController.countStars); i++)
			Engine.Frame();

		Console.WriteLine($"Win dialog shown: {win.activeSelf}, level {winDialog.levelNumber.text}, stars lit {winDialog.stars.GetComponentsInChildren<Image>().Count(s => s.color.a > 0.99f)} of {GameController.countStars}");
		Console.WriteLine("Progress after: " + Progress());
	}
}
