using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game in this process as host/ does, with an empty data folder of its own, and
/// keeps what it prints.
/// </summary>
public sealed class TestGame : IDisposable
{
	readonly StringWriter output = new StringWriter();
	public readonly string DataPath;

	public TestGame(string dataPath = null, Action beforeStart = null)
	{
		Player.Reset();
		DataPath = dataPath ?? Directory.CreateTempSubdirectory("radish").FullName;
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
		PlayerPrefs.Reload();
		// A new launch: the game's own caches of one run start empty.
		foreach (var (type, field) in new[] { (typeof(GameDataManager), "gameDataCache"), (typeof(RadishGameDataManager), "dataCache") })
			type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		((System.Collections.IDictionary)typeof(LocalCacheManager).GetField("cache", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
		Player.Output = output;
		beforeStart?.Invoke();
		Host.Start();
	}

	public string Output => output.ToString();
	public string[] Lines => Output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();

	/// <summary>Runs commands, one a line; gives what they printed.</summary>
	public string Run(string commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (var line in commands.Split('\n'))
			Host.Execute(line);
		return output.ToString().Substring(from);
	}

	/// <summary>Repeats a command until the condition holds; gives what was printed.</summary>
	public string Until(Func<bool> done, string step = "wait 0.05", int max = 600)
	{
		var printed = "";
		for (int i = 0; i < max && !done(); i++) printed += Run(step);
		Assert.True(done(), "the awaited state never came");
		return printed;
	}

	public static StageData Stage(int number) => GameDataManager.GameData.stages[number - 1];
	public static GameObject Object(string name) => Player.LiveObjects().FirstOrDefault(g => g.name == name);

	public static T Find<T>(string name) where T : Component => Player.LiveObjects().First(g => g.name == name).GetComponent<T>();

	public void Dispose() => Host.Execute("quit");
}
