// Stand-in for the Unity engine (UnityEngine.dll): Resources loading from the root folder Resources/, textures, materials, shaders, meshes, audio, cameras and renderers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Internal;

namespace UnityEngine
{
	/// <summary>
	/// Load in Unity returns null for a missing asset. This Load instead gives a 4x4 placeholder
	/// texture for a missing untyped or texture-typed path. It gives a new Shader for a shader
	/// request or an untyped path under Shaders/.
	/// </summary>
	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}

	// Loads assets from Resources/: text files as TextAsset, images as Texture2D (size only), audio as AudioClip; a missing texture is a blank placeholder.
	public static class Resources
	{
		private static readonly string[] TextExtensions = { ".txt", ".xml", ".bytes", ".csv", ".json" };
		private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };
		private static readonly string[] AudioExtensions = { ".wav", ".ogg", ".mp3" };
		private static readonly string[] ShaderExtensions = { ".shader" };
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		private static readonly Dictionary<string, string> fileLookups = new Dictionary<string, string>();
		private static string root;
		private static bool rootSearched;

		// KINGDOMS_RESOURCES if set, else the first folder named Resources walking up from the current directory, then from the program's folder.
		internal static string Root
		{
			get
			{
				if (!rootSearched)
				{
					rootSearched = true;
					string env = Environment.GetEnvironmentVariable("KINGDOMS_RESOURCES");
					root = !string.IsNullOrEmpty(env) ? env : FindUp(Environment.CurrentDirectory) ?? FindUp(AppDomain.CurrentDomain.BaseDirectory);
					if (root == null)
					{
						Debug.LogWarning("Resources: no Resources folder found; only placeholders will load.");
					}
				}
				return root;
			}
		}

		private static string FindUp(string start)
		{
			for (DirectoryInfo dir = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string candidate = Path.Combine(dir.FullName, "Resources");
				if (Directory.Exists(candidate))
				{
					return candidate;
				}
			}
			return null;
		}

		internal static void ClearCache()
		{
			cache.Clear();
			fileLookups.Clear();
			rootSearched = false;
			root = null;
		}

		public static Object Load(string path)
		{
			return Load(path, null);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		/// <summary>
		/// This only drops the cache entry, while Unity's UnloadAsset frees the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> pair in cache)
			{
				if (ReferenceEquals(pair.Value, assetToUnload))
				{
					cache.Remove(pair.Key);
					return;
				}
			}
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			cache.Clear();
			return new AsyncOperation();
		}

		private static Object Load(string path, Type type)
		{
			if (path == null)
			{
				return null;
			}
			path = path.Replace('\\', '/').Trim('/');
			bool wantsTexture = type != null && typeof(Texture).IsAssignableFrom(type);
			bool wantsShader = type == typeof(Shader) || (type == null && path.StartsWith("Shaders/", StringComparison.OrdinalIgnoreCase));
			string[] order;
			if (type == typeof(TextAsset))
			{
				order = TextExtensions;
			}
			else if (wantsTexture)
			{
				order = ImageExtensions;
			}
			else if (type == typeof(AudioClip))
			{
				order = AudioExtensions;
			}
			else if (wantsShader)
			{
				order = ShaderExtensions;
			}
			else
			{
				order = Concat(TextExtensions, ImageExtensions, AudioExtensions, ShaderExtensions);
			}

			string file = FindFile(path, order);
			string key = (file ?? "missing:" + path) + "|" + (type == null ? "" : type.Name);
			Object asset;
			if (cache.TryGetValue(key, out asset) && !asset.destroyed)
			{
				return asset;
			}
			asset = file != null ? LoadFile(file, path) : null;
			if (asset == null && (wantsShader || (type == null && file == null)))
			{
				asset = wantsShader ? new Shader(path) : Texture2D.Placeholder(path);
			}
			else if (asset == null && wantsTexture)
			{
				asset = Texture2D.Placeholder(path);
			}
			if (asset != null && type != null && !type.IsInstanceOfType(asset))
			{
				return null;
			}
			if (asset != null)
			{
				cache[key] = asset;
			}
			return asset;
		}

		private static string[] Concat(params string[][] lists)
		{
			List<string> all = new List<string>();
			foreach (string[] list in lists)
			{
				all.AddRange(list);
			}
			return all.ToArray();
		}

		private static string FindFile(string path, string[] extensions)
		{
			string baseDir = Root;
			if (baseDir == null)
			{
				return null;
			}
			string found = Resolve(baseDir, path);
			if (found != null && HasExtension(found, extensions))
			{
				return found;
			}
			foreach (string ext in extensions)
			{
				found = Resolve(baseDir, path + ext);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private static bool HasExtension(string file, string[] extensions)
		{
			return Array.IndexOf(extensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
		}

		// Finds root/relative, matching each part case-insensitively when the exact name is missing (the assets come from Windows).
		private static string Resolve(string baseDir, string relative)
		{
			string key = baseDir + "|" + relative;
			string result;
			if (fileLookups.TryGetValue(key, out result))
			{
				return result;
			}
			string exact = Path.Combine(baseDir, relative);
			if (File.Exists(exact))
			{
				result = exact;
			}
			else
			{
				string current = baseDir;
				string[] parts = relative.Split('/');
				for (int i = 0; i < parts.Length && current != null; i++)
				{
					bool last = i == parts.Length - 1;
					string next = Path.Combine(current, parts[i]);
					if (last ? File.Exists(next) : Directory.Exists(next))
					{
						current = next;
						continue;
					}
					current = null;
					string parent = Path.Combine(baseDir, string.Join("/", parts, 0, i));
					if (Directory.Exists(parent))
					{
						IEnumerable<string> entries = last ? Directory.EnumerateFiles(parent) : Directory.EnumerateDirectories(parent);
						foreach (string entry in entries)
						{
							if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
							{
								current = entry;
								break;
							}
						}
					}
				}
				result = current;
			}
			fileLookups[key] = result;
			return result;
		}

		private static Object LoadFile(string file, string path)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileName(path);
			byte[] data;
			try
			{
				data = File.ReadAllBytes(file);
			}
			catch (IOException e)
			{
				Debug.LogError("Resources.Load " + path + ": " + e.Message);
				return null;
			}
			if (Array.IndexOf(ImageExtensions, ext) >= 0)
			{
				return Texture2D.FromEncoded(data, name);
			}
			if (Array.IndexOf(AudioExtensions, ext) >= 0)
			{
				// A clip that is not WAV gets length 0, while Unity reports the decoded length of
				// any clip.
				return new AudioClip(name, ext == ".wav" ? AudioClip.WavLength(data) : 0f);
			}
			if (Array.IndexOf(ShaderExtensions, ext) >= 0)
			{
				return new Shader(path);
			}
			return new TextAsset(data) { name = name };
		}
	}

	public class TextAsset : Object
	{
		private readonly byte[] data;

		public TextAsset() : this(new byte[0])
		{
		}

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? ""))
		{
		}

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public byte[] bytes
		{
			get { return (byte[])data.Clone(); }
		}

		public string text
		{
			get
			{
				if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
				{
					return Encoding.UTF8.GetString(data, 3, data.Length - 3);
				}
				if (data.Length >= 2 && data[0] == 0xFF && data[1] == 0xFE)
				{
					return Encoding.Unicode.GetString(data, 2, data.Length - 2);
				}
				if (data.Length >= 2 && data[0] == 0xFE && data[1] == 0xFF)
				{
					return Encoding.BigEndianUnicode.GetString(data, 2, data.Length - 2);
				}
				return Encoding.UTF8.GetString(data);
			}
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class Texture : Object
	{
		protected int texWidth;
		protected int texHeight;

		protected Texture()
		{
		}

		public virtual int width
		{
			get { return texWidth; }
			set { texWidth = value; }
		}

		public virtual int height
		{
			get { return texHeight; }
			set { texHeight = value; }
		}

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

		public int anisoLevel { get; set; } = 1;
	}

	// A texture with a real pixel buffer (made on first use); loaded images keep their size but not their pixels.
	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int width, int height)
		{
			texWidth = Math.Max(width, 0);
			texHeight = Math.Max(height, 0);
		}

		public override int width
		{
			get { return texWidth; }
			set
			{
				if (value != texWidth)
				{
					texWidth = value;
					pixels = null;
				}
			}
		}

		public override int height
		{
			get { return texHeight; }
			set
			{
				if (value != texHeight)
				{
					texHeight = value;
					pixels = null;
				}
			}
		}

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			return true;
		}

		private Color[] Pixels
		{
			get
			{
				if (pixels == null || pixels.Length != texWidth * texHeight)
				{
					pixels = new Color[Math.Max(texWidth * texHeight, 0)];
				}
				return pixels;
			}
		}

		public Color[] GetPixels()
		{
			return (Color[])Pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			Color[] target = Pixels;
			if (colors == null || colors.Length != target.Length)
			{
				throw new UnityException("SetPixels: array size does not match the texture.");
			}
			Array.Copy(colors, target, target.Length);
		}

		public Color GetPixel(int x, int y)
		{
			if (texWidth == 0 || texHeight == 0)
			{
				return Color.clear;
			}
			// Out-of-range coordinates are always clamped here, so wrapMode is ignored, while
			// Unity clamps or repeats them by the texture's wrap mode.
			x = Mathf.Clamp(x, 0, texWidth - 1);
			y = Mathf.Clamp(y, 0, texHeight - 1);
			return Pixels[y * texWidth + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < texWidth && y < texHeight)
			{
				Pixels[y * texWidth + x] = color;
			}
		}

		/// <summary>
		/// This body is empty, while Unity's Apply uploads the pixel changes to the GPU. Here the
		/// pixels live only in the buffer.
		/// </summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		internal static Texture2D Placeholder(string path)
		{
			return new Texture2D(4, 4) { name = Path.GetFileName(path ?? "") };
		}

		// Reads the size from a PNG (IHDR) or JPEG (SOF) header; anything else gives a 4x4 texture.
		internal static Texture2D FromEncoded(byte[] data, string name)
		{
			int w = 4, h = 4;
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				w = BigEndian(data, 16);
				h = BigEndian(data, 20);
			}
			else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte marker = data[i + 1];
					int length = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (data[i + 5] << 8) | data[i + 6];
						w = (data[i + 7] << 8) | data[i + 8];
						break;
					}
					i += 2 + length;
				}
			}
			return new Texture2D(w, h) { name = name ?? "" };
		}

		private static int BigEndian(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}
	}

	public sealed class Shader : Object
	{
		internal Shader(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// This never returns null, while Unity's Shader.Find gives null for a shader name that
		/// does not exist.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader(name);
		}
	}

	// Shader parameters are kept in dictionaries; nothing is rendered.
	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = (object)shader == null ? "" : shader.name;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			textures = new Dictionary<string, Texture>(source.textures);
			floats = new Dictionary<string, float>(source.floats);
		}

		// Unity 4 builds the shader from its source text; the tree passes shader names.
		public Material(string contents) : this(new Shader(contents))
		{
		}

		public Shader shader { get; set; }

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : default(Color);
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			vectors[propertyName] = vector;
		}

		public Vector4 GetVector(string propertyName)
		{
			Vector4 v;
			return vectors.TryGetValue(propertyName, out v) ? v : default(Vector4);
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float f;
			return floats.TryGetValue(propertyName, out f) ? f : 0f;
		}
	}

	public sealed class Mesh : Object
	{
		/// <summary>
		/// These arrays are handed back as stored, while Unity's Mesh returns copies of vertices,
		/// uv and triangles.
		/// </summary>
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }
	}

	public sealed class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}
	}

	public sealed class AudioClip : Object
	{
		internal AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }

		// Seconds of sound in a RIFF/WAVE file: the data chunk's size over the fmt chunk's byte rate; 0 if unreadable.
		internal static float WavLength(byte[] data)
		{
			if (data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(data, 8, 4) != "WAVE")
			{
				return 0f;
			}
			int byteRate = 0;
			for (int i = 12; i + 8 <= data.Length;)
			{
				string id = Encoding.ASCII.GetString(data, i, 4);
				int size = BitConverter.ToInt32(data, i + 4);
				if (id == "fmt " && i + 20 <= data.Length)
				{
					byteRate = BitConverter.ToInt32(data, i + 16);
				}
				else if (id == "data")
				{
					return byteRate > 0 ? (float)size / byteRate : 0f;
				}
				if (size < 0)
				{
					break;
				}
				i += 8 + size + (size & 1);
			}
			return 0f;
		}
	}

	// Plays nothing: a clip "plays" for its length (a looping one until Stop).
	public class AudioSource : Behaviour
	{
		private bool playing;
		private float startedAt;

		public AudioClip clip { get; set; }

		public float volume { get; set; } = 1f;

		public bool loop { get; set; }

		public bool playOnAwake { get; set; } = true;

		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null)
				{
					return false;
				}
				return loop || Time.time - startedAt < clip.length;
			}
		}

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class AudioListener : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in EngineLoop.Cameras())
				{
					if (c.gameObject.tag == "MainCamera")
					{
						return c;
					}
					// This keeps the first camera as a fallback, while Unity's Camera.main gives
					// null when no camera is tagged MainCamera.
					first = first ?? c;
				}
				return first;
			}
		}

		// Unity sets this while a camera renders; here it is the main camera.
		public static Camera current
		{
			get { return main; }
		}
	}

	public class Renderer : Component
	{
		private Material ownMaterial;

		public Material sharedMaterial { get; set; }

		// Reading gives this renderer its own copy of the shared material, as in Unity.
		public Material material
		{
			get
			{
				if (ownMaterial == null || !ReferenceEquals(ownMaterial, sharedMaterial))
				{
					ownMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material(new Shader("Default"));
					sharedMaterial = ownMaterial;
				}
				return ownMaterial;
			}
			set
			{
				ownMaterial = value;
				sharedMaterial = value;
			}
		}

		public bool castShadows { get; set; } = true;

		public bool receiveShadows { get; set; } = true;

		public bool useLightProbes { get; set; }
	}

	public class MeshRenderer : Renderer
	{
	}

	// The mesh is not copied on first read (a Mesh holds no data here).
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null)
				{
					sharedMesh = new Mesh();
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}
}
