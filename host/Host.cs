using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: registers the scenes, prefabs and assets, runs the game
/// assembly's [RuntimeInitializeOnLoadMethod] methods, loads Title and takes typed commands.
/// </summary>
public static class Host
{
	static bool paused;

	public static void Start()
	{
		paused = false;
		Scenes.Register();
		Prefabs.Register();
		RunInitializeMethods(RuntimeInitializeLoadType.BeforeSceneLoad);
		Player.LoadNow("Title");
		RunInitializeMethods(RuntimeInitializeLoadType.AfterSceneLoad);
	}

	static void RunInitializeMethods(RuntimeInitializeLoadType loadType)
	{
		var methods = typeof(GameManager).Assembly.GetTypes()
			.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == loadType);
		foreach (var method in methods)
		{
			try { method.Invoke(null, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}

	/// <summary>Runs one command; false once the app has ended.</summary>
	public static bool Execute(string line)
	{
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		try
		{
			return Execute(words);
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			Player.Print($"host: cannot read {line.Trim()}");
			return true;
		}
	}

	static bool Execute(string[] words)
	{
		float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		// An app in the background gets no input.
		if (paused && (words[0] == "tap" || words[0] == "key" || words[0] == "click")) return true;
		switch (words[0])
		{
			case "wait":
				for (int frames = (int)Math.Round(Number(1) * 60); frames > 0 && !paused && !Player.QuitRequested; frames--)
					Player.Frame();
				break;
			case "tap":
				Input.Tap(words.Length >= 3 ? new Vector3(Number(1), Number(2)) : new Vector3(Screen.width / 2f, Screen.height / 2f));
				Player.Frame();
				break;
			case "key":
				Input.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Player.Frame();
				break;
			case "click":
				Click(string.Join(" ", words.Skip(1)));
				break;
			case "pause":
			case "resume":
				paused = words[0] == "pause";
				Player.ApplicationPause(paused);
				break;
			case "dialog":
				DialogManager.Instance.Answer(words.Length > 1 && words[1] == "ok");
				break;
			case "show":
				Show();
				break;
			case "quit":
				Quit();
				return false;
			default:
				Player.Print($"host: unknown command {words[0]}");
				break;
		}
		if (!Player.QuitRequested) return true;
		Quit();
		return false;
	}

	static void Quit() => Player.Shutdown();

	static void Click(string name)
	{
		var target = Player.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponentInChildren<Button>() != null);
		var button = target?.GetComponentInChildren<Button>();
		if (button == null)
		{
			Player.Print($"host: no active button {name}");
			return;
		}
		if (!button.interactable) Player.Print($"host: {name} is not interactable");
		Player.Click(button);
		Player.Frame();
	}

	/// <summary>Each loaded scene, then each active Text, Slider and Button in it.</summary>
	static void Show()
	{
		foreach (var scene in Player.LoadedScenes.ToList())
		{
			Player.Print($"scene {scene}");
			var roots = Player.LiveObjects().Where(g => g.transform.parent == null && g.scene.name == scene && g.activeInHierarchy);
			foreach (var root in roots.ToList())
			{
				foreach (var text in root.GetComponentsInChildren<Text>().Where(t => t.enabled))
					Player.Print($"  text {text.name}: {text.text}");
				foreach (var slider in root.GetComponentsInChildren<Slider>().Where(s => s.enabled))
					Player.Print($"  slider {slider.name}: {slider.value.ToString("0.00", CultureInfo.InvariantCulture)}");
				foreach (var button in root.GetComponentsInChildren<Button>().Where(b => b.enabled))
					Player.Print($"  button {button.name}: {(button.interactable ? "interactable" : "not interactable")}");
			}
		}
	}
}
