// Stands in for Unity's drawing types: no renderer; they hold the values the game sets and reads back. Cameras map
// between screen and world (NGUI's taps and the game's touch checks go through them).
using System;

namespace UnityEngine
{
	public enum TextureFormat { ARGB4444 = 2, RGB24 = 3, ARGB32 = 5 }
	public enum FilterMode { Point, Bilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum ParticleSystemGradientMode { Color }

	public class Texture : Object
	{
		public int width, height;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		/// <summary>
		/// This is always IntPtr.Zero, since no native texture exists. Unity gives the graphics
		/// API's handle.
		/// </summary>
		public IntPtr GetNativeTexturePtr() { return IntPtr.Zero; }
	}

	public class Texture2D : Texture
	{
		[NonSerialized] Color[] pixels;
		public TextureFormat format;
		internal Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; this.format = format; }
		public static Texture2D CreateExternalTexture(int width, int height, TextureFormat format, bool mipChain, bool linear, IntPtr nativeTex) {
			return new Texture2D(width, height, format, mipChain);
		}

		// Reads the size from a PNG header; the pixels stay blank.
		public bool LoadImage(byte[] data) {
			// Only PNG data is accepted. Unity's LoadImage also decodes JPG data, which gives
			// false here.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			pixels = null;
			return true;
		}
		Color[] Pixels { get { return pixels ?? (pixels = new Color[width * height]); } }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color; }
		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length)); }
		public void SetPixels32(Color32[] colors) { for (int i = 0; i < colors.Length && i < Pixels.Length; i++) Pixels[i] = colors[i]; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }
		public void UpdateExternalTexture(IntPtr nativeTex) { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int antiAliasing = 1;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name yields a new shader here. Unity's Find gives null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { m_name = name }; }
	}

	public class Material : Object
	{
		public Shader shader = new Shader();
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = -1;
		/// <summary>
		/// Only _Color and _MainTex are kept, and any other name is ignored. Unity's SetColor and
		/// SetTexture set whatever named property the shader has.
		/// </summary>
		public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
		public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; }
	}

	public class Font : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }
	public class MeshFilter : Component { public Mesh sharedMesh; }
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	// A particle system is "alive" for its duration after it starts, measured on the frame clock.
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startRotation;
		public float duration = 1f, simulationSpeed = 1f;
		[NonSerialized] float started = float.NaN;
		public float time { get { return float.IsNaN(started) ? 0 : Math.Min(Time.time - started, duration); } set { started = Time.time - value; } }
		public bool IsAlive() { if (float.IsNaN(started)) started = Time.time; return Time.time - started < duration; }
		/// <summary>
		/// This ends the system at once, so IsAlive is false straight after. Unity's Stop lets
		/// particles already emitted live out their lifetime, and IsAlive stays true until they are
		/// gone.
		/// </summary>
		public void Stop() { started = Time.time - duration; }
		public void Clear() { }
		public MainModule main { get { return new MainModule { system = this }; } }

		public struct MainModule
		{
			internal ParticleSystem system;
			public MinMaxGradient startColor { get { return new MinMaxGradient { color = system.startColor }; } set { system.startColor = value.color; } }
			public float duration { get { return system.duration; } }
			public float simulationSpeed { get { return system.simulationSpeed; } set { system.simulationSpeed = value; } }
		}
		public struct MinMaxGradient
		{
			public ParticleSystemGradientMode mode;
			public Color color;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, depth;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		public Rect pixelRect {
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		/// <summary>
		/// Draws nothing. In Unity, Render draws the camera's view, into targetTexture when one is
		/// set.
		/// </summary>
		public void Render() { }

		public static Camera main {
			get {
				foreach (var go in Loop.objects)
					if (Alive(go) && go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}

		float Aspect { get { var r = pixelRect; return r.height == 0 ? 1 : r.width / r.height; } }
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			float h = HalfHeight(v.z);
			var local = new Vector3((v.x * 2 - 1) * h * Aspect, (v.y * 2 - 1) * h, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 p) {
			var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(local.z);
			return h == 0 ? new Vector3(0.5f, 0.5f, local.z) : new Vector3((local.x / (h * Aspect) + 1) / 2, (local.y / h + 1) / 2, local.z);
		}
		Vector3 ScreenToViewport(Vector3 s) {
			var r = pixelRect;
			return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewport(position)); }
		public Vector3 WorldToScreenPoint(Vector3 position) {
			var v = WorldToViewportPoint(position);
			var r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position) {
			var v = ScreenToViewport(position);
			if (orthographic) {
				v.z = nearClipPlane;
				return new Ray(ViewportToWorldPoint(v), transform.rotation * new Vector3(0, 0, 1));
			}
			v.z = 1;
			return new Ray(transform.position, ViewportToWorldPoint(v) - transform.position);
		}
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	// The clipboard of a device with nothing installed: Copy keeps the text here.
	public class TextEditor
	{
		public GUIContent content = new GUIContent("");
		internal static string clipboard = "";
		public void SelectAll() { }
		public void Copy() { clipboard = content.text; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public class ScriptableObject : Object { }
}
