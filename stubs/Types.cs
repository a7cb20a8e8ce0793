// Stand-in for Unity's plain data types and built-in components (not Unity): vectors, colours, rects,
// immediate-mode GUI labels, camera, light, renderer, material and audio, holding what is set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static bool operator ==(Vector3 a, Vector3 b) { return Distance(a, b) < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) {}
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect && this == (Rect)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ width.GetHashCode() ^ height.GetHashCode(); }
	}

	// Keeps the labels drawn this frame.
	public static class GUI {
		public static readonly List<string> drawn = new List<string>();
		public static void Label(Rect position, string text, GUIStyle style) { drawn.Add(text); }
	}
	public class GUIStyleState { public Color textColor; }
	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public bool wordWrap;
	}

	// An orthographic camera: orthographicSize is half the screen's height in world units.
	public class Camera : Behaviour {
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1;
		/// <summary>
		/// Gives the first camera found, whatever its tag; Unity's Camera.main gives the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { Camera[] cameras = FindObjectsOfType<Camera>(); return cameras.Length > 0 ? cameras[0] : null; } }
		/// <summary>
		/// Treats the camera as orthographic and unrotated and ignores rect; Unity also handles
		/// rotation, perspective and the viewport rect.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 point) {
			Vector3 offset = point - transform.position;
			float scale = Screen.height / (2 * orthographicSize);
			return new Vector3(offset.x * scale + Screen.width / 2f, offset.y * scale + Screen.height / 2f, offset.z);
		}
	}

	public class Light : Behaviour {}
	public class AudioListener : Behaviour {}
	public class Animation : Behaviour {}
	public class BoxCollider : Component {}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Returns the shared material itself, creating one when none is set; Unity gives the
		/// renderer its own copy instead.
		/// </summary>
		public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material()); } set { sharedMaterial = value; } }
	}
	public class MeshRenderer : Renderer {}

	public class Material : Object {
		public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		public void SetTexture(string name, Texture texture) { textures[name] = texture; }
		public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
		public void SetTextureScale(string name, Vector2 scale) { scales[name] = scale; }
	}
	public class Texture : Object {}
	public class Texture2D : Texture { public byte[] bytes; }
	public class TextAsset : Object { public string text; }
	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only sets isPlaying, which stays true until Stop; in Unity a clip that is not looping
		/// stops by itself when it ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
