// Stand-in for Easy Save 2 (ES2): saves values under "file?tag=name" identifiers. Each file is a
// JSON object of tag to value under Application.persistentDataPath, read and written at each call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

public static class ES2
{
	private static readonly JsonSerializerOptions options = new JsonSerializerOptions
	{
		IncludeFields = true,
		NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
	};

	public static void Save<T>(T value, string identifier)
	{
		Parse(identifier, out string path, out string tag);
		Dictionary<string, JsonElement> file = ReadFile(path);
		// A value passed as object is written as its run-time type.
		file[tag] = JsonSerializer.SerializeToElement<object>(value, options);
		WriteFile(path, file);
	}

	public static T Load<T>(string identifier)
	{
		Parse(identifier, out string path, out string tag);
		Dictionary<string, JsonElement> file = ReadFile(path);
		if (!file.TryGetValue(tag, out JsonElement element))
		{
			throw new KeyNotFoundException(string.Format("ES2: tag \"{0}\" is not in \"{1}\"", tag, path));
		}
		return element.Deserialize<T>(options);
	}

	public static bool Exists(string identifier)
	{
		Parse(identifier, out string path, out string tag);
		return ReadFile(path).ContainsKey(tag);
	}

	public static void Delete(string identifier)
	{
		Parse(identifier, out string path, out string tag);
		Dictionary<string, JsonElement> file = ReadFile(path);
		if (file.Remove(tag))
		{
			WriteFile(path, file);
		}
	}

	/// <summary>
	/// Splits "file?tag=name" into the file's full path and the tag.
	/// </summary>
	private static void Parse(string identifier, out string path, out string tag)
	{
		if (identifier == null)
		{
			throw new ArgumentNullException(nameof(identifier));
		}
		const string separator = "?tag=";
		int at = identifier.IndexOf(separator, StringComparison.Ordinal);
		// A bare file name with no tag throws in this stub, though Easy Save 2 accepts one as an
		// identifier for the whole file.
		if (at <= 0)
		{
			throw new ArgumentException("ES2: identifier must be \"file?tag=name\": " + identifier);
		}
		path = Path.Combine(Application.persistentDataPath, identifier.Substring(0, at));
		tag = identifier.Substring(at + separator.Length);
	}

	private static Dictionary<string, JsonElement> ReadFile(string path)
	{
		if (!File.Exists(path))
		{
			return new Dictionary<string, JsonElement>();
		}
		string text = File.ReadAllText(path);
		return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(text, options)
			?? new Dictionary<string, JsonElement>();
	}

	private static void WriteFile(string path, Dictionary<string, JsonElement> file)
	{
		string directory = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(directory))
		{
			Directory.CreateDirectory(directory);
		}
		// Writes JSON text here, whereas Easy Save 2 writes its own binary format.
		File.WriteAllText(path, JsonSerializer.Serialize(file, options));
	}
}
