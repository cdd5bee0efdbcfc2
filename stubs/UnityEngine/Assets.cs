// Stand-in for UnityEngine (assets and plain components): AnimationCurve/Keyframe, Texture/Texture2D (pixels,
// PNG through BigGustave), Sprite, AudioClip/AudioSource (playing logs "[sound] <clip>"), Renderer,
// SpriteRenderer, ParticleSystemRenderer, Material, ParticleSystem, Animator, Animation, Collider, Rigidbody,
// Gizmos (draws nothing) and the enums the game reads (TextureFormat, KeyCode, NetworkReachability, SystemLanguage).
using System;
using System.Collections.Generic;
using BigGustave;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0, 0) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	/// <summary>Keys sorted by time; Evaluate is cubic Hermite between keys with their tangents, clamped outside.</summary>
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] Keyframe[] m_Keys;
		public AnimationCurve(params Keyframe[] keys) { m_Keys = (Keyframe[])keys.Clone(); Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time)); }
		public int length => m_Keys.Length;
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float t = timeEnd == timeStart ? 0 : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, t), new Keyframe(timeEnd, valueEnd, t, 0));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
			new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		public float Evaluate(float time)
		{
			var k = m_Keys;
			if (k == null || k.Length == 0) return 0;
			if (time <= k[0].time) return k[0].value;
			if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 1;
			while (k[i].time < time) i++;
			Keyframe a = k[i - 1], b = k[i];
			float dt = b.time - a.time;
			if (dt <= 0) return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value; // stepped
			float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
				+ (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
	}

	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Keeps its pixels, rows from the bottom up as in Unity (a new texture is transparent); PNG is read and
	/// written by BigGustave.</summary>
	public sealed class Texture2D : Texture
	{
		Color[] pixels;
		Color[] Pixels => pixels ??= new Color[width * height];
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		/// <summary>Takes the size and pixels of a PNG; false (the texture unchanged) for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			Png png;
			try { png = Png.Open(data); } catch (Exception) { return false; }
			width = png.Width; height = png.Height; pixels = null;
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					var p = png.GetPixel(x, height - 1 - y);
					Pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
				}
			return true;
		}
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++) Array.Copy(Pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
			return block;
		}
		public void SetPixels(Color[] colors) => Array.Copy(colors, Pixels, Pixels.Length);
		/// <summary>Nothing to upload: the pixels are already what GetPixels and EncodeToPNG read.</summary>
		public void Apply() { }
		/// <summary>The pixels as a PNG with alpha (a texture without size gives one transparent pixel).</summary>
		public byte[] EncodeToPNG()
		{
			var png = PngBuilder.Create(Math.Max(1, width), Math.Max(1, height), true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					var c = Pixels[y * width + x];
					png.SetPixel(new Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, height - 1 - y);
				}
			return png.Save(new PngBuilder.SaveOptions { AttemptCompression = true });
		}
		static byte Byte(float v) => (byte)Math.Round(Math.Clamp(v, 0, 1) * 255);
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect => rect;
		Sprite() { }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
	}

	public sealed class AudioClip : Object
	{
		AudioClip() { }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
	}

	/// <summary>Plays nothing: Play logs "[sound] &lt;clip name&gt;" unless muted and is playing until Stop; PlayClipAtPoint logs unless at volume 0.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = clip != null && isActiveAndEnabled; // Unity does not play a disabled source
			if (isPlaying && !mute) Debug.Log("[sound] " + clip.name);
		}
		public void Stop() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip != null && volume > 0) Debug.Log("[sound] " + clip.name);
		}
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		public int renderQueue = 2000;
		public Color color = Color.white;
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name; mainTextureOffset = source.mainTextureOffset; renderQueue = source.renderQueue; color = source.color;
		}
	}

	/// <summary>Draws nothing. bounds is kept relative to the transform, so it follows the object as it moves.</summary>
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Bounds m_LocalBounds;
		[SerializeField] Material m_Material;
		[SerializeField] int m_SortingOrder;
		[NonSerialized] bool ownMaterial;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
		public Bounds bounds
		{
			get => new Bounds(transform.position + m_LocalBounds.center, m_LocalBounds.size);
			set => m_LocalBounds = new Bounds(value.center - transform.position, value.size);
		}
		public Material sharedMaterial => m_Material ??= new Material(null) { name = "Default-Material" };
		/// <summary>As Unity: the first read gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial) { var src = sharedMaterial; m_Material = new Material(src) { name = src.name + " (Instance)" }; ownMaterial = true; }
				return m_Material;
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public Color color { get => m_Color; set => m_Color = value; }
	}

	public sealed class ParticleSystemRenderer : Renderer { }

	/// <summary>No particles: keeps the simulated time.</summary>
	public sealed class ParticleSystem : Component
	{
		public float time { get; private set; }
		public void Simulate(float t, bool withChildren, bool restart)
		{
			time = restart ? t : time + t;
			if (withChildren)
				foreach (var child in GetComponentsInChildren<ParticleSystem>(true))
					if (child != this) child.Simulate(t, false, restart);
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
	}

	/// <summary>No clips: nothing plays.</summary>
	public sealed class Animation : Behaviour
	{
		public bool Play() => true;
		public void Stop() { }
		public void Rewind() { }
	}

	public class Collider : Component { }
	public sealed class Rigidbody : Component { }

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public enum KeyCode { Escape = 27 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
		Thai, Turkish, Ukrainian, Vietnamese
	}
}
