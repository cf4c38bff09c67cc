// Stand-in for Unity's rendering types. Nothing is drawn; they keep what the scripts set and
// Texture2D reads and writes real PNG files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main => Player.LiveObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float aspect = (float)Screen.width / Screen.height;
			// Every camera is treated as orthographic here, whereas Unity projects differently for
			// a perspective camera.
			var local = new Vector3((screen.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect, (screen.y / Screen.height - 0.5f) * 2f * orthographicSize, screen.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public bool flipY;
	}

	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Clear() { }
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Nothing renders here, so the screen reads back blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>A blank RGBA PNG of the texture's size.</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = 0; y < height; y++)
			{
				raw.WriteByte(0);
				raw.Write(new byte[width * 4], 0, width * 4);
			}
			var zipped = new MemoryStream();
			using (var z = new ZLibStream(zipped, CompressionLevel.Optimal, true)) raw.WriteTo(z);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new List<byte>();
			header.AddRange(BigEndian(width));
			header.AddRange(BigEndian(height));
			header.AddRange(new byte[] { 8, 6, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", zipped.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = type.Select(c => (byte)c).Concat(data).ToArray();
			s.Write(BigEndian(data.Length), 0, 4);
			s.Write(body, 0, body.Length);
			uint crc = 0xffffffff;
			foreach (var b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian((int)~crc), 0, 4);
		}

		/// <summary>Takes the size from a PNG's header.</summary>
		internal static Texture2D FromPng(byte[] png)
		{
			int at(int i) => png[i] << 24 | png[i + 1] << 16 | png[i + 2] << 8 | png[i + 3];
			// Only the size is read and no pixels are stored, whereas a texture loaded in Unity
			// holds the image.
			return new Texture2D(at(16), at(20));
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>
		/// The pivot argument is ignored and not kept, whereas Unity's Sprite exposes it through
		/// its pivot property.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
	}

	public class Shader : Object
	{
		static readonly List<string> ids = new List<string>();
		public static int PropertyToID(string name)
		{
			if (!ids.Contains(name)) ids.Add(name);
			return ids.IndexOf(name);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		public Texture mainTexture;
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			floats = new Dictionary<int, float>(source.floats);
		}
		public float GetFloat(int id) => floats.TryGetValue(id, out var v) ? v : 0f;
		public void SetFloat(int id, float value) => floats[id] = value;
	}
}
