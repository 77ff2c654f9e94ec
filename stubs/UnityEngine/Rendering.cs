// Stand-in for the engine's data-only parts: renderers, materials, sprites, textures (blank PNGs),
// cameras, Animation with clip events, Animator, audio clips and sources (no sound device), and the
// 3D colliders the scripts switch on and off. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public int renderQueue = 2000;
	}

	public class Renderer : Component
	{
		Material _material;

		public Material material
		{
			get
			{
				if (_material == null) _material = new Material { name = gameObject.name + " (Instance)" };
				return _material;
			}
			set { _material = value; }
		}

		public Material[] materials
		{
			// This always gives a one-element array holding material, whereas Unity returns one
			// entry per material slot of the renderer.
			get { return new Material[] { material }; }
		}

		public Bounds bounds
		{
			// These bounds are a unit square in x and y, scaled by the lossy scale, with no depth
			// and centred on the position. Unity instead takes the bounds from the sprite or mesh
			// actually drawn.
			get { return new Bounds(transform.position, Vector3.Scale(new Vector3(1f, 1f, 0f), transform.lossyScale)); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Sprite : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		/// <summary>Reads the size from a PNG header; the pixels are not kept.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only data that starts like a PNG passes here. Unity's LoadImage also accepts JPEG
			// data, which this stub refuses with false.
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		/// <summary>A real PNG of the texture's size, every pixel blank.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			Put(header, 0, width);
			Put(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Put(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static uint Crc(byte[] data)
		{
			uint c = 0xFFFFFFFFu;
			foreach (byte b in data)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xFFFFFFFFu;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			Put(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			byte[] crc = new byte[4];
			Put(crc, 0, (int)Crc(body));
			s.Write(crc, 0, 4);
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		public float length = 1f;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
			events.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}

	/// <summary>Plays clips on scaled time; events are sent as messages when play passes them.</summary>
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		AnimationClip playing;
		float at;

		public void AddClip(AnimationClip c, string newName)
		{
			clips[newName] = c;
			if (clip == null) clip = c;
		}

		public bool Play()
		{
			if (clip == null) return false;
			Start(clip);
			return true;
		}

		public bool Play(string animation)
		{
			AnimationClip c;
			if (!clips.TryGetValue(animation, out c))
			{
				if (clip == null || clip.name != animation) return false;
				c = clip;
			}
			Start(c);
			return true;
		}

		void Start(AnimationClip c)
		{
			playing = c;
			at = 0f;
			Fire(-1f, 0f);
		}

		internal override void EngineEnable()
		{
			if (playAutomatically && clip != null && playing == null) Start(clip);
		}

		internal override void EngineUpdate(float dt)
		{
			if (playing == null) return;
			float from = at;
			at += dt;
			Fire(from, Math.Min(at, playing.length));
			if (at >= playing.length && playing != null) playing = null;
		}

		void Fire(float from, float to)
		{
			AnimationClip c = playing;
			foreach (AnimationEvent e in c.events.ToArray())
			{
				if (e.time <= from || e.time > to) continue;
				if (e.time == 0f && from >= 0f) continue;
				gameObject.SendMessage(e.functionName, null, SendMessageOptions.RequireReceiver);
				if (playing != c) return;
			}
		}
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool v;
			return bools.TryGetValue(name, out v) && v;
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.length = (float)lengthSamples / frequency;
			return c;
		}
	}

	/// <summary>Plays a clip for its length on scaled time; no sound is made.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		float left = -1f;

		public bool isPlaying { get { return left >= 0f; } }

		public void Play()
		{
			left = clip != null ? clip.length : -1f;
		}

		public void Stop()
		{
			left = -1f;
		}

		internal override void EngineEnable()
		{
			if (playOnAwake && clip != null && left < 0f) Play();
		}

		internal override void EngineUpdate(float dt)
		{
			if (left < 0f) return;
			left -= dt;
			if (left < 0f && loop && clip != null) left = clip.length;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		internal static readonly System.Collections.Generic.List<BoxCollider> all = new System.Collections.Generic.List<BoxCollider>();

		public BoxCollider()
		{
			all.Add(this);
		}

		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
}
