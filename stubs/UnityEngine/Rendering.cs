// Stand-in for the Unity engine's renderer, GUI, audio and the other plain components. Drawing and
// sound are stand-ins: renderers keep their state and draw nothing, an AudioSource notes what it
// plays in Engine.Sounds, Debug.Log prints a line.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
	public class Renderer : Component {
		[SerializeField] bool m_Enabled = true;
		[SerializeField] string m_SortingLayerName = "Default";
		[SerializeField] int m_SortingOrder;
		Material own;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

		/// <summary>
		/// This renderer's own copy, made on first use.
		/// </summary>
		public Material material {
			// This stub makes a fresh Sprites/Default material, while Unity clones the renderer's
			// shared material on first use.
			get { return own ?? (own = new Material(Shader.Find("Sprites/Default"))); }
			set { own = value; }
		}

		/// <summary>
		/// Centred on the position; a sprite's size times the absolute world scale.
		/// </summary>
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale, size = Size();
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}

		internal virtual Vector3 Size() { return Vector3.zero; }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;

		internal override Vector3 Size() {
			return sprite == null ? Vector3.zero : new Vector3(sprite.textureRect.width, sprite.textureRect.height) / sprite.pixelsPerUnit;
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component {
		public string text = "";
	}

	public class Shader : Object {
		/// <summary>
		/// Any name gives a new shader in this stub, while Unity returns null for a shader it can't
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;

		public Material(Shader shader) { this.shader = shader; }
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>
	/// Pixels are blank: nothing here draws.
	/// </summary>
	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Reads the screen into the texture. The stand-in renderer draws nothing, so the screen and
		/// the texture stay blank.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>
		/// A PNG image of the texture's blank RGBA pixels.
		/// </summary>
		public byte[] EncodeToPNG() {
			MemoryStream rows = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(rows, CompressionLevel.Fastest, true)) {
				byte[] row = new byte[width * 4 + 1];
				for (int y = 0; y < height; y++) {
					zlib.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			MemoryStream header = new MemoryStream();
			header.Write(BigEndian(width), 0, 4);
			header.Write(BigEndian(height), 0, 4);
			header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", rows.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data) {
			byte[] typed = new byte[data.Length + 4];
			Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
			data.CopyTo(typed, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typed) {
				crc ^= b;
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			png.Write(BigEndian(data.Length), 0, 4);
			png.Write(typed, 0, typed.Length);
			png.Write(BigEndian((int)~crc), 0, 4);
		}

		static byte[] BigEndian(int value) { return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }; }
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Rect textureRect { get; private set; }
		public float pixelsPerUnit { get; private set; }

		/// <summary>
		/// This stub drops the pivot argument, while Unity's sprite keeps it as its pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			return new Sprite { texture = texture, textureRect = rect, pixelsPerUnit = pixelsPerUnit, name = texture.name };
		}

		internal static Sprite Blank(string name) {
			Texture2D texture = new Texture2D(64, 64) { name = name };
			return Create(texture, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 1);
		}
	}

	public enum TextAnchor { UpperLeft, MiddleCenter }

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other) {
			normal.textColor = other.normal.textColor;
			alignment = other.alignment;
		}
	}

	public class GUISkin {
		public GUIStyle label = new GUIStyle();
	}

	/// <summary>
	/// Immediate-mode GUI: data only, nothing is drawn.
	/// </summary>
	public static class GUI {
		public static bool enabled = true;
		public static GUISkin skin = new GUISkin();

		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public class AudioClip : Object {
		/// <summary>
		/// In this stub, length is a settable field that defaults to one second, while in Unity it
		/// is read-only and comes from the clip's data.
		/// </summary>
		public float length = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;

		public void Play() { Played(clip); }
		public void PlayOneShot(AudioClip clip) { Played(clip); }

		void Played(AudioClip sound) {
			if (sound != null && enabled && volume > 0 && gameObject.activeInHierarchy) {
				Engine.Sounds.Add(sound.name);
			}
		}
	}

	public class Animator : Behaviour {
		string state;

		public void Play(string stateName) { state = stateName; }
		public void StopPlayback() { state = null; }
	}

	public class Rigidbody : Component {
		public bool useGravity = true;
	}
}
