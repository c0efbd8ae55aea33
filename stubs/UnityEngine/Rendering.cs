// Stand-in for Unity's rendering, audio and animation components: they hold their state only.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		/// <summary>
		/// The rect and pivot are ignored here, while Unity uses them to cut and anchor the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class LineRenderer : Renderer
	{
		List<Vector3> positions = new List<Vector3>();
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1, endWidth = 1;
		public int positionCount { get => positions.Count; set { while (positions.Count < value) positions.Add(Vector3.zero); if (positions.Count > value) positions.RemoveRange(value, positions.Count - value); } }
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public Vector3 GetPosition(int index) => positions[index];
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		public int width { get; }
		public int height { get; }
		Color[] pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color GetPixel(int x, int y) => pixels[y * width + x];
		/// <summary>
		/// Fills the target area with black, whereas Unity copies pixels from the active render
		/// target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}
		/// <summary>
		/// Empty here, while Unity uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		bool playing;
		float playedAt;
		public bool isPlaying => playing && (clip == null || Time.time < playedAt + clip.length);
		public AudioClip lastOneShot;
		public void Play() { playing = true; playedAt = Time.time; }
		public void Stop() => playing = false;
		/// <summary>
		/// Only records the clip, while Unity plays it.
		/// </summary>
		public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		public void SetBool(string name, bool value) => bools[name] = value;
		internal override Component CloneComponent()
		{
			Animator a = (Animator)base.CloneComponent();
			a.bools = new Dictionary<string, bool>(bools);
			return a;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) => listeners.Add(a);
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		/// <summary>
		/// Only writes the event to the log, whereas Unity sends it to its analytics service.
		/// </summary>
		public static void CustomEvent(string name, IDictionary<string, object> data)
		{
			var parts = new List<string>();
			foreach (var kv in data) parts.Add(kv.Key + "=" + kv.Value);
			Debug.Log("Analytics " + name + " {" + string.Join(", ", parts) + "}");
		}
	}
}
