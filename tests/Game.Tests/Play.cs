/*
 * Sets up the shared fixture that all these test classes derive from. The constructor copies the
 * game's Resources into a fresh temporary folder and makes that folder the working directory. It
 * then clears the engine, the event manager, PlayerData's statics and several GameController and
 * manager statics. Dispose puts the directory back and deletes the folder. The working directory
 * and these statics are process-wide, so test parallelization is switched off for the whole
 * assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Lays out scenes for the tests: each test runs in a fresh temporary project folder
// (with the game's Assets/Resources) and plays frames through the engine stand-in.
public abstract class Play : IDisposable
{
	/// <summary>
	/// Computed once per run by walking up from the test binaries; FindSrc throws if no
	/// src/Game.csproj sits above them.
	/// </summary>
	static readonly string resources = Path.Combine(FindSrc(), "Assets", "Resources");
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Captured before the constructor changes directory so Dispose can restore it.
	/// </summary>
	readonly string previous = Directory.GetCurrentDirectory();

	protected Play()
	{
		Directory.CreateDirectory(folder);
		CopyDir(resources, Path.Combine(folder, "Assets", "Resources"));
		Directory.SetCurrentDirectory(folder);
		Engine.Reset();
		EventManager.Clear();
		// Zeroes PlayerData's mutable statics so progress or flags from an earlier test cannot
		// leak; its bools read false until LoadData runs.
		ResetStatics(typeof(PlayerData));
		SoundManager.instance = null;
		Localizator.instance = null;
		HelpShiftControl.isShow = false;
		GameController.curWorld = LevelsWorlds.ground;
		// Level 99 is the number SaveTests registers its Level99 asset under.
		GameController.curLevel = 99;
		GameController.countStars = 0;
		GameController.countRestarts = 0;
		GameController.isTestMode = true;
		GameController.lockMagnifier = true;
	}

	public void Dispose()
	{
		// The working directory moves back first, so the temp folder is no longer current when it
		// is deleted; an IOException is swallowed, which leaves the folder behind rather than
		// failing the test.
		Directory.SetCurrentDirectory(previous);
		try { Directory.Delete(folder, true); } catch (IOException) { }
	}

	/// <summary>
	/// Sets each static field to its type's default (0, false or null); constants, readonly fields
	/// and strings keep their values.
	/// </summary>
	static void ResetStatics(Type type)
	{
		foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			if (!f.IsLiteral && !f.IsInitOnly && f.FieldType != typeof(string))
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
	}

	static string FindSrc()
	{
		for (string d = AppContext.BaseDirectory; d != null; d = Path.GetDirectoryName(d))
			if (File.Exists(Path.Combine(d, "src", "Game.csproj"))) return Path.Combine(d, "src");
		throw new DirectoryNotFoundException("src");
	}

	static void CopyDir(string from, string to)
	{
		// The target is created even when the source is missing, so tests then get an empty
		// Resources folder.
		Directory.CreateDirectory(to);
		if (!Directory.Exists(from)) return;
		foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
		foreach (string d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
	}

	// An object in the scene with the given components; returns the first of them.
	protected static T Make<T>(string name, params Type[] more) where T : Component
	{
		GameObject go = new GameObject(name);
		// The extra components are added first, so T goes on last and is the one returned.
		foreach (Type t in more) go.AddComponent(t);
		return go.AddComponent<T>();
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	protected static Camera MainCamera()
	{
		Camera cam = Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	// the pen as the game scene lays it out: camera, DrawLineManager with its line prefab (two end points), menu line at y=-4
	protected static DrawLineManager Pen()
	{
		MainCamera();
		GameObject line = Engine.Prefab("Line");
		line.AddComponent<LineRenderer>();
		line.AddComponent<PolygonCollider2D>().SetPath(0, new Vector2[0]);
		line.AddComponent<Rigidbody2D>();
		for (int i = 0; i < 2; i++)
		{
			GameObject end = Child(line, "End");
			end.AddComponent<SpriteRenderer>();
			end.AddComponent<CircleCollider2D>().enabled = false;
		}
		DrawLineManager draw = Make<DrawLineManager>("DrawLineManager", typeof(PathfinderController), typeof(InputSystem));
		draw.DrawLinePrefab = line;
		draw.menuPosition = new GameObject("Menu").transform;
		draw.menuPosition.position = new Vector3(0, -4, 0);
		draw.extCamera = new GameObject("Magnifier");
		return draw;
	}

	protected static SoundManager Sounds()
	{
		SoundManager sm = Make<SoundManager>("SoundManager");
		sm.music = new[] { sm.gameObject.AddComponent<AudioSource>() };
		// The 30-second length is what SettingsTests waits out to reach the end of this track.
		sm.music[0].clip = new AudioClip { length = 30 };
		sm.sound = sm.gameObject.AddComponent<AudioSource>();
		sm.truckMove = sm.gameObject.AddComponent<AudioSource>();
		return sm;
	}

	// what the game logs while the action runs
	protected static string Log(Action action)
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		// Console.Out is restored in finally even when the action throws, and carriage returns are
		// stripped so expected text can use plain \n.
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString().Replace("\r", "");
	}

	protected static void Frames(int n) => Engine.Frames(n);
	protected static void Seconds(float s) => Engine.Seconds(s);
}
