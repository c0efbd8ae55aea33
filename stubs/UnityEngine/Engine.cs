// Stand-in for the Unity player's loop and its services: the frame loop that the host drives (Engine),
// Time, Input, Camera, Screen, Resources, PlayerPrefs, SceneManager, Debug, Application, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static string pendingScene;
		internal static bool inFrame;

		[ModuleInitializer]
		internal static void Init() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToList()) go.DestroyGameObject();
			GameObject.all.Clear();
			assets.Clear();
			pendingScene = null;
			inFrame = false;
			PlayerPrefs.values = null;
			Time.time = 0;
			Input.Reset();
			SceneManager.active = new Scene { name = "" };
			Application.isPlaying = true;
			DG.Tweening.DOTween.tweens.Clear();
			SmartLocalization.LanguageManager.instance = null;
		}

		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		public static void Register(string path, Object asset) => assets[path] = asset;
		internal static Object Asset(string path) => assets.TryGetValue(path, out Object o) ? o : null;

		static IEnumerable<MonoBehaviour> Behaviours() => GameObject.all.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		/// <summary>
		/// Runs Start, Update, tweens, Invoke calls, coroutines and OnPostRender; unlike Unity's
		/// player loop, it calls no FixedUpdate or LateUpdate.
		/// </summary>
		public static void Frame()
		{
			LoadPendingScene();
			inFrame = true;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed) { mb.started = true; mb.Call("Start"); }
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) mb.Call("Update");
			DG.Tweening.DOTween.Update(Time.deltaTime);
			foreach (MonoBehaviour mb in GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				foreach (var inv in mb.invokes.Where(i => i.at <= Time.time).ToList())
				{
					mb.invokes.Remove(inv);
					if (!mb.destroyed) mb.Call(inv.method);
				}
				foreach (Coroutine co in mb.coroutines.ToList())
					if (!co.done && co.wakeAt <= Time.time && co.frame < Time.frameCount && !mb.destroyed && mb.gameObject.live) mb.Step(co);
			}
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.isActiveAndEnabled && mb.GetComponent<Camera>() != null) mb.Call("OnPostRender");
			Input.EndFrame();
			inFrame = false;
			LoadPendingScene();
		}

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
		public static void Seconds(float seconds) => Frames((int)Math.Ceiling(seconds / Time.deltaTime));

		static void LoadPendingScene()
		{
			if (pendingScene == null) return;
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in GameObject.all.Where(g => g.inScene && g.transform.parent == null && !g.keep).ToList()) go.DestroyGameObject();
			SceneManager.active = new Scene { name = name };
			SceneManager.sceneLoaded?.Invoke(SceneManager.active, LoadSceneMode.Single);
		}
	}

	public static class Time
	{
		public static float time;
		public static int frameCount;
		/// <summary>
		/// Every frame advances a fixed 0.02 s; in Unity, deltaTime is the measured duration of the
		/// last frame.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		static bool wasHeld, down, up;
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

		public static void PressKey(KeyCode key) => pressed.Add(key);
		internal static void Reset() { mousePosition = Vector3.zero; mouseHeld = wasHeld = down = up = false; touches = new Touch[0]; pressed.Clear(); keysDown.Clear(); }
		internal static void BeginFrame()
		{
			down = mouseHeld && !wasHeld; up = !mouseHeld && wasHeld; wasHeld = mouseHeld;
			keysDown = new HashSet<KeyCode>(pressed); pressed.Clear();
		}
		internal static void EndFrame() { down = up = false; keysDown.Clear(); }
		/// <summary>
		/// Only the left button exists here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 800×480 screen, unlike Unity, which reports the actual display size.
		/// </summary>
		public static int width => 800;
		public static int height => 480;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>();

		float unitsPerPixel => 2 * orthographicSize / Screen.height;
		/// <summary>
		/// Treats every camera as orthographic and ignores its rotation; Unity follows the camera's
		/// projection and orientation.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Looks first for a file under Assets/Resources in the working directory, returned as a
		/// TextAsset, and then for an asset registered with Engine; Unity loads from the built
		/// Resources folders.
		/// </summary>
		public static Object Load(string path)
		{
			foreach (string file in new[] { path, path + ".txt" })
			{
				string full = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources", file);
				if (File.Exists(full)) return new TextAsset(File.ReadAllText(full));
			}
			return Engine.Asset(path);
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values;
		static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, string>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int i = line.IndexOf('=');
						if (i > 0) values[line.Substring(0, i)] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
			}
			return values;
		}

		public static bool HasKey(string key) => Values().ContainsKey(key);
		public static int GetInt(string key, int def = 0) => Values().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : def;
		public static string GetString(string key, string def = "") => Values().TryGetValue(key, out string v) ? v : def;
		public static void SetInt(string key, int value) => Values()[key] = value.ToString();
		public static void SetString(string key, string value) => Values()[key] = value;
		public static void DeleteAll() { Values().Clear(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(file, Values().Select(kv => kv.Key + "=" + Uri.EscapeDataString(kv.Value)));
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum SystemLanguage { English, Russian, German, French, Polish, Spanish }

	public static class Application
	{
		public static bool isPlaying = true;
		public static string persistentDataPath => Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static void Quit() { PlayerPrefs.Save(); isPlaying = false; Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public enum RenderTextureFormat { ARGB32 }

	public static class SystemInfo
	{
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		internal static Scene active = new Scene { name = "" };
		public static Action<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() => active;
		/// <summary>
		/// The named scene brings no objects here: the old root objects are destroyed and
		/// sceneLoaded is raised at the start or end of an Engine.Frame call.
		/// </summary>
		public static void LoadScene(string name) => Engine.pendingScene = name;
	}
}
