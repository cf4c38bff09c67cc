using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class JsonHelper
{
	public static object[] GetJsonArray(string json, string typeName) {
		// Without an assembly-qualified name, Type.GetType finds only types in the calling
		// assembly or the core library.
		return GetJsonArray(json, Type.GetType(typeName));
	}

	public static object[] GetJsonArray(string json, Type type) {
		// reflectionでstatic T[] JsonToArray<T>(string json)をObject[]で呼び出す
		// GetMethod looks this up by name, so JsonToArray must stay public and must not be
		// overloaded.
		var toArray = typeof(JsonHelper).GetMethod("JsonToArray").MakeGenericMethod(type);
		var result = toArray.Invoke(null, new object[] { json });
		return ((System.Collections.IEnumerable)result).Cast<object>().ToArray();
	}

	public static T[] JsonToArray<T>(string json)
	{
		// JsonUtility cannot parse a top-level array, so the array is wrapped as the "array" field
		// of Wrapper.
		string newJson = "{ \"array\": " + json + "}";
		Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
		return wrapper.array;
	}

	[Serializable]
	private class Wrapper<T> {
		public T[] array;
	}
}
