// Stand-in for Unity's static services: Time, Input, Screen, Application, Debug, PlayerPrefs,
// JsonUtility, Resources, and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	/// <summary>60 frames a second of game time.</summary>
	public static class Time
	{
		public const float FrameTime = 1f / 60f;
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		public static float time { get; private set; }
		/// <summary>
		/// Every frame lasts exactly 1/60 s times timeScale here, unlike Unity, where deltaTime
		/// follows the real time between frames, so timed code behaves the same on each run.
		/// </summary>
		public static float deltaTime => FrameTime * timeScale;
		public static float smoothDeltaTime => deltaTime;
		public static float unscaledDeltaTime => FrameTime;
		/// <summary>
		/// This is counted from frames in this stub, so it ignores the real clock and advances only
		/// as frames run, unlike Unity.
		/// </summary>
		public static float realtimeSinceStartup => frameCount * FrameTime;

		internal static void Reset()
		{
			frameCount = 0;
			time = 0f;
			timeScale = 1f;
		}

		internal static void BeginFrame()
		{
			frameCount++;
			time += deltaTime;
		}
	}

	public enum KeyCode { None, Escape, Space, Return, Backspace, Menu }

	/// <summary>What the host sets for one frame.</summary>
	public static class Input
	{
		static bool mouseDown;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }

		public static void Tap(Vector3 screenPosition)
		{
			mouseDown = true;
			mousePosition = screenPosition;
		}
		public static void HoldKey(KeyCode key) => keys.Add(key);
		internal static void Clear()
		{
			mouseDown = false;
			keysBefore.Clear();
			keysBefore.UnionWith(keys);
			keys.Clear();
		}

		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		/// <summary>Only in the first frame of a hold.</summary>
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !keysBefore.Contains(key);
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
		public static bool fullScreen;
		/// <summary>
		/// The whole screen in this stub, whereas Unity gives the part left clear of notches and
		/// rounded corners on devices that have them.
		/// </summary>
		public static Rect safeArea => new Rect(0, 0, width, height);
	}

	public enum SystemLanguage { Chinese, English, Japanese, ChineseSimplified, ChineseTraditional, Korean, French, German, Spanish, Unknown }

	public static class Application
	{
		public static string version = "1.0";
		public static int targetFrameRate;
		public static bool isPlaying => true;
		public static bool isShowingSplashScreen => false;
		public static bool genuine => true;
		public static bool genuineCheckAvailable => false;

		public static string persistentDataPath
		{
			get
			{
				// The folder comes from an environment variable or a folder under the working
				// directory, and is created when missing, unlike Unity, which gives a fixed folder
				// for each platform.
				var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

		public static SystemLanguage systemLanguage =>
			Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;

		public static void OpenURL(string url) => Player.Print($"url {url}");
		public static void Quit() => Player.Quit();
	}

	public static class Debug
	{
		/// <summary>
		/// Always false here, while in Unity it is true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild => false;
		public static void Log(object message) => Player.Print($"log: {message}");
		public static void LogError(object message) => Player.Print($"error: {message}");
		public static void LogException(Exception e)
		{
			var frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Player.Print($"error: {e.GetType().Name}: {e.Message} {frame}");
		}
	}

	/// <summary>Kept in a file under persistentDataPath, written on Save.</summary>
	public static class PlayerPrefs
	{
		static JsonObject data;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static JsonObject Data => data ??= File.Exists(FilePath) ? (JsonObject)JsonNode.Parse(File.ReadAllText(FilePath)) : new JsonObject();

		static void Set(string key, string type, JsonNode value) => Data[key] = new JsonObject { ["type"] = type, ["value"] = value };
		static T Get<T>(string key, string type, T defaultValue) =>
			Data[key] is JsonObject o && (string)o["type"] == type ? o["value"].GetValue<T>() : defaultValue;

		public static void SetString(string key, string value) => Set(key, "string", value);
		public static void SetInt(string key, int value) => Set(key, "int", value);
		public static void SetFloat(string key, float value) => Set(key, "float", value);
		public static string GetString(string key, string defaultValue = "") => Get(key, "string", defaultValue);
		public static int GetInt(string key, int defaultValue = 0) => Get(key, "int", defaultValue);
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, "float", defaultValue);
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) => Data.Remove(key);
		/// <summary>
		/// Changes reach the file only through this call, while Unity also writes them when the
		/// application quits.
		/// </summary>
		public static void Save() => File.WriteAllText(FilePath, Data.ToJsonString());
		/// <summary>Forgets what was read, as a new launch would.</summary>
		public static void Reload() => data = null;
	}

	/// <summary>Public fields, as Unity's serializer takes them.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>
	/// Assets the host registers by path, then files under the Resources folder beside the
	/// program: .json and .txt as TextAsset, .png as Sprite or Texture2D, .wav as AudioClip.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static void Register(string path, Func<Object> build) => builders[path] = build;
		internal static void ClearCache() => cache.Clear();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type type)
		{
			var key = path + "|" + type.Name;
			if (cache.TryGetValue(key, out var found)) return found;
			Object asset = null;
			if (builders.TryGetValue(path, out var build))
			{
				asset = Player.BuildAsset(build);
				if (asset is GameObject go && type != typeof(GameObject) && typeof(Component).IsAssignableFrom(type)) asset = go.GetComponent(type);
			}
			else
				asset = LoadFile(path, type);
			if (asset != null) cache[key] = asset;
			return asset;
		}

		static Object LoadFile(string path, Type type)
		{
			string file(string ext) => Path.Combine(Root, path + ext);
			string name = Path.GetFileName(path);
			if (type == typeof(TextAsset))
			{
				var f = new[] { ".json", ".txt" }.Select(file).FirstOrDefault(File.Exists);
				return f == null ? null : new TextAsset(File.ReadAllText(f)) { name = name };
			}
			if ((type == typeof(Sprite) || type == typeof(Texture2D)) && File.Exists(file(".png")))
			{
				var texture = Texture2D.FromPng(File.ReadAllBytes(file(".png")));
				texture.name = name;
				if (type == typeof(Texture2D)) return texture;
				var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				sprite.name = name;
				return sprite;
			}
			if (type == typeof(AudioClip) && File.Exists(file(".wav")))
				return new AudioClip { name = name };
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type type) { m_Type0 = type; }
		public RequireComponent(Type type, Type type2) { m_Type0 = type; m_Type1 = type2; }
	}

	public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public RuntimeInitializeLoadType loadType { get; }
		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType = RuntimeInitializeLoadType.AfterSceneLoad) { this.loadType = loadType; }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition, string message = null) { if (!condition) Debug.LogError($"Assertion failed. {message}"); }
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
			Player.Print($"analytics {customEventName} " + string.Join(" ", eventData.Select(kv => $"{kv.Key}={kv.Value}")));
	}
}
