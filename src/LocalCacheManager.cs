using System.Collections.Generic;

/// <summary>
/// アプリ起動中だけ保持するキャッシュ (保存はしない)
/// </summary>
public static class LocalCacheManager
{
	private static readonly Dictionary<string, object> cache = new Dictionary<string, object>();

	public static void Save(string tag, object value)
	{
		cache[tag] = value;
	}

	/// <summary>
	/// A missing tag throws KeyNotFoundException; check Exists first or pass a default.
	/// </summary>
	public static T Load<T>(string tag)
	{
		return (T)cache[tag];
	}

	public static T Load<T>(string tag, T defaultValue)
	{
		return Exists(tag) ? Load<T>(tag) : defaultValue;
	}

	public static bool Exists(string tag)
	{
		return cache.ContainsKey(tag);
	}

	public static void Remove(string tag)
	{
		cache.Remove(tag);
	}
}
