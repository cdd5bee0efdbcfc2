// Stand-in for UnityEngine (assets and plain components): AnimationCurve/Keyframe, Texture/Texture2D (blank
// placeholders that keep their bytes), Sprite, AudioClip/AudioSource (playing logs "[sound] <clip>"), Renderer,
// SpriteRenderer, ParticleSystemRenderer, Material, ParticleSystem, Animator, Animation, Collider, Rigidbody,
// Gizmos (draws nothing) and the enums the game reads (TextureFormat, KeyCode, NetworkReachability, SystemLanguage).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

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

	/// <summary>No pixels: keeps the bytes it was loaded with and hands them back from EncodeToPNG.</summary>
	public sealed class Texture2D : Texture
	{
		byte[] data;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		/// <summary>Keeps the image bytes; a PNG also sets width and height from its header.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			this.data = (byte[])data.Clone();
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G') {
				width = BigEndian(data, 16); height = BigEndian(data, 20);
			}
			return true;
		}
		/// <summary>The loaded bytes, or a fully transparent PNG of this size.</summary>
		public byte[] EncodeToPNG() => data != null ? (byte[])data.Clone() : BlankPng(Math.Max(1, width), Math.Max(1, height));
		static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

		static byte[] BlankPng(int w, int h)
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			var ihdr = new byte[13];
			Put(ihdr, 0, w); Put(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 6; // 8 bits a channel, RGBA
			Chunk(png, "IHDR", ihdr);
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) {
				var row = new byte[1 + w * 4]; // filter type 0, then transparent black pixels
				for (int y = 0; y < h; y++) zs.Write(row);
			}
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Put(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] body)
		{
			var c = new byte[4 + body.Length + 4];
			for (int i = 0; i < 4; i++) c[i] = (byte)type[i];
			body.CopyTo(c, 4);
			uint crc = 0xFFFFFFFF;
			for (int i = 0; i < 4 + body.Length; i++) {
				crc ^= c[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var len = new byte[4];
			Put(len, 0, body.Length); Put(c, 4 + body.Length, (int)~crc);
			s.Write(len); s.Write(c);
		}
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
