using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Make;

/// <summary>
/// Stands in for the gorilla's climb clip: while the animator's Climb is on, it climbs at its
/// level's speed and its animation event plays the gorilla's SE every second.
/// </summary>
public class GorillaClimbClip : MonoBehaviour
{
	public float[] speeds = { 1.5f, 2f, 2.5f };
	Animator animator;
	float seTimer;

	void Awake() => animator = GetComponent<Animator>();

	void Update()
	{
		if (!animator.GetBool("Climb")) return;
		transform.AddPositionY(speeds[Mathf.Max(0, animator.GetInteger("Level") - 1)] * Time.deltaTime);
		seTimer += Time.deltaTime;
		if (seTimer < 1f) return;
		seTimer = 0f;
		SendMessage("OnPlaySE", "se_gorilla");
	}
}

/// <summary>The prefabs and assets that the scripts load, registered with Resources.</summary>
static class Prefabs
{
	public static readonly string[] FibrousRootSuffixes = { "", "_black", "_bronze", "_silver", "_gold" };

	public static void Register()
	{
		Resources.Register("DontDestroyObject", DontDestroyObject);
		foreach (var type in new[] { "Normal", "Bronze", "Silver", "Gold" })
			Resources.Register($"Gorilla/{type}/Gorilla", Gorilla);
		Resources.Register("GameDatas/DevelopmentGameData", GameData);
	}

	static GameObject DontDestroyObject()
	{
		var root = Obj("DontDestroyObject");
		var sound = Obj("SoundManager", root.transform);
		var bgm = sound.Add<AudioSource>(s => s.outputAudioMixerGroup = new UnityEngine.Audio.AudioMixerGroup { name = "BGM", audioMixer = Mixer });
		sound.Add<SoundManager>(m => { m.bgmSource = bgm; m.seSource = sound.Add<AudioSource>(); });
		var fade = Obj("FadeManager", root.transform);
		var image = UI("FadeImage", fade.transform, 0, 0, Screen.width, Screen.height).Add<Image>(i => i.color = Color.black);
		fade.Add<FadeManager>(f => f.fadeImage = image);
		Obj("AdManager", root.transform).Add<AdManager>();
		Obj("LanguageManager", root.transform).Add<LanguageManager>();
		Obj("PlayTimeRecorder", root.transform).Add<PlayTimeRecorder>();
		Obj("RadishGameDataSaver", root.transform).Add<RadishGameDataSaver>();
		Obj("AdbrixManager", root.transform).Add<AdbrixManager>();
		Obj("ScreenShotManager", root.transform).Add<ScreenShotManager>();
		Obj("ShareManager", root.transform).Add<ShareManager>();
		Obj("DialogManager", root.transform).Add<DialogManager>();
		Obj("EventSystem", root.transform).Add<EventSystem>();
		return root;
	}

	/// <summary>The game's one audio mixer, with its snapshots.</summary>
	public static readonly UnityEngine.Audio.AudioMixer Mixer = new UnityEngine.Audio.AudioMixer { name = "Master" };
	public static UnityEngine.Audio.AudioMixerSnapshot Snapshot(string name) => new UnityEngine.Audio.AudioMixerSnapshot { name = name, audioMixer = Mixer };

	static GameObject Gorilla()
	{
		var gorilla = Obj("Gorilla", null, 0, -20);
		gorilla.Add<Animator>();
		gorilla.Add<Gorilla>();
		gorilla.Add<GorillaClimbClip>();
		gorilla.Box(2f, 2f);
		return gorilla;
	}

	static Sparrow sparrow;
	static Sparrow Sparrow()
	{
		var go = Obj("Sparrow", null, 12, 3).Inactive();
		go.Add<SpriteRenderer>();
		return sparrow = go.Add<Sparrow>();
	}

	static ItemLevel itemLevel;
	static ItemLevel ItemLevel()
	{
		var go = Obj("ItemLevel", null, 0.5f, 0.5f);
		go.Add<SpriteRenderer>();
		return itemLevel = go.Add<ItemLevel>(l => l.sprites = new[] { Sprite("level1"), Sprite("level2"), Sprite("level3") });
	}

	public static Sparrow SparrowPrefab => Player.BuildAsset(() => sparrow ?? Sparrow());
	public static ItemLevel ItemLevelPrefab => Player.BuildAsset(() => itemLevel ?? ItemLevel());

	#region stage blocks
	/// <summary>A root hair: its collider is on only while it is up; the SpriteStudio root sits under a pivot.</summary>
	static T Root<T>(Transform block, float x, float y) where T : FibrousRootParent
	{
		var root = Obj(typeof(T).Name, block, x, y);
		root.Box(1.4f, 0.6f, false);
		var animations = new List<(string, float)> { ("hair_none", 0f) };
		foreach (var suffix in FibrousRootSuffixes)
			animations.AddRange(new[] { ("bound" + suffix, 0.3f), ("down" + suffix, 0.3f) });
		SpriteStudio("Hair", Obj("Pivot", root.transform).transform, animations.ToArray());
		return root.Add<T>();
	}

	static T Item<T>(Transform block, float y, int level) where T : MonoBehaviour
	{
		var item = Obj(typeof(T).Name, block, 0, y);
		item.Box(1f, 1f);
		var animation = SpriteStudio("ItemAnimation", item.transform, ("wait", 0f), ("pop", 0.4f));
		animation.TableMaterial = new[] { Material("trap_dark_item") };
		return item.Add<T>(i => i.Set("level", level).Set("texture", Texture(typeof(T).Name + "_texture")));
	}

	static FibrousRootSensor Sensor<T>(Transform block, FibrousRoot root) where T : FibrousRootSensor
	{
		var sensor = Obj(typeof(T).Name, block, 0, -2);
		sensor.Box(2f, 1f);
		Obj("Switch", sensor.transform).Add<SpriteRenderer>();
		return sensor.Add<T>(s =>
		{
			s.onSprite = Sprite("switch_on");
			s.offSprite = Sprite("switch_off");
			s.fibrousRoot = root;
		});
	}

	static StageBlock Block(string name, Action<Transform> fill)
	{
		var block = Obj(name);
		fill(block.transform);
		return block.Add<StageBlock>();
	}

	static readonly Dictionary<string, StageBlock> blocks = new Dictionary<string, StageBlock>();
	static StageBlock Block(string name) => blocks.TryGetValue(name, out var b) ? b : blocks[name] = Player.BuildAsset(() => MakeBlock(name));

	static StageBlock MakeBlock(string name)
	{
		switch (name)
		{
			case "Root": return Block(name, t => Root<FibrousRoot>(t, 0.3f, 0).Set("firstOffsetTime", 0.5f).Set("enableTime", 1f));
			case "RootRandom": return Block(name, t => Root<FibrousRootRandom>(t, -0.3f, 1).Set("enableTimeMin", 0.5f).Set("enableTimeMax", 1.5f));
			case "RootOrder": return Block(name, t => Root<FibrousRootOrder>(t, 0.3f, -1).Set("disableTime", new[] { 1f, 2f }).Set("enableTime", new[] { 0.5f, 1f }));
			case "RootDouble": return Block(name, t => Root<FibrousRootDoubleAction>(t, -0.3f, 2).Set("firstOffsetTime", 1f).Set("enableTime", 0.5f));
			case "RootRandomSelect": return Block(name, t => Root<FibrousRootRandomSelect>(t, 0.3f, 0).Set("disableTime", new[] { 1f, 2f, 3f }).Set("enableTime", new[] { 0.5f, 1f }));
			case "Sensor": return Block(name, t => Sensor<FibrousRootSensor>(t, Root<FibrousRoot>(t, 0.3f, 3).Set("firstOffsetTime", 60f).Set("disableTime", 60f).Set("enableTime", 1f)));
			case "SensorOnce": return Block(name, t => Sensor<FibrousRootSensorJustOnce>(t, Root<FibrousRoot>(t, -0.3f, 3).Set("firstOffsetTime", 60f).Set("disableTime", 60f).Set("enableTime", 1f)));
			case "Spawner": return Block(name, t => Obj("SparrowSpawner", t, 0, -1).Add<SparrowSpawner>().gameObject.Box(3f, 1f));
			case "ItemDarkness": return Block(name, t => Item<ItemDarkness>(t, 0, 1));
			case "ItemConfusion": return Block(name, t => Item<ItemConfusion>(t, 0, 2));
			case "ItemWave": return Block(name, t => Item<ItemWave>(t, 0, 0));
			case "ItemFat": return Block(name, t => Item<ItemFat>(t, 0, 3));
			case "ItemSlip": return Block(name, t => Item<ItemSlip>(t, 0, 1));
			case "ItemBadWithDirections": return Block(name, t => Item<ItemBadWithDirections>(t, 0, 0));
			default: return Block(name, t => { });
		}
	}

	static readonly Dictionary<string, StatusAilmentBlock> ailmentBlocks = new Dictionary<string, StatusAilmentBlock>();
	static StatusAilmentBlock AilmentBlock(string name) => name == null ? null : ailmentBlocks.TryGetValue(name, out var b) ? b : ailmentBlocks[name] = Player.BuildAsset(() =>
	{
		var block = Obj("StatusAilmentBlock" + name);
		block.Box(4f, 8f);
		switch (name)
		{
			case "Roughness": return (StatusAilmentBlock)block.Add<StatusAilmentBlockRoughness>();
			case "Slip": return block.Add<StatusAilmentBlockSlip>();
			default: return block.Add<StatusAilmentBlockItem>();
		}
	});
	#endregion

	#region assets
	public static readonly Dictionary<RadishType, RadishSpriteData> RadishSpriteDatas = Enum.GetValues(typeof(RadishType)).Cast<RadishType>().ToDictionary(t => t, t =>
	{
		var data = ScriptableObject.CreateInstance<RadishSpriteData>();
		data.name = t + "RadishSpriteData";
		data.typenameId = (int)t;
		data.radishType = t;
		data.stageRadishRoot = Resources.Load<Sprite>($"RadishBody/{t}/Root");
		data.stageRadishBody = Resources.Load<Sprite>($"RadishBody/{t}/Normal");
		data.stageRadishHead = Resources.Load<Sprite>($"RadishBody/{t}/Top");
		data.stageRadishLeaf = Resources.Load<Sprite>($"RadishBody/{t}/Green");
		data.fibrousRootAnimationNameSuffix = FibrousRootSuffixes[(int)t];
		return data;
	});

	/// <summary>
	/// The stage kinds the 100 stages cycle through: stage blocks, status ailment blocks, sparrows
	/// and the gorilla. Every obstacle, item and ailment block kind is in the first eight stages.
	/// </summary>
	static readonly (string[] blocks, string[] ailments, int sparrows, bool gorilla)[] StageKinds =
	{
		(new[] { "Empty", "Empty" }, new string[0], 0, false),
		(new[] { "Root", "RootOrder", "RootDouble" }, new string[0], 1, false),
		(new[] { "Sensor", "SensorOnce", "RootRandomSelect" }, new[] { "Roughness", null, "Slip" }, 0, false),
		(new[] { "ItemDarkness", "ItemConfusion", "ItemWave" }, new[] { null, "Item" }, 0, false),
		(new[] { "ItemFat", "ItemBadWithDirections", "ItemSlip" }, new string[0], 0, false),
		(new[] { "Spawner", "Root", "Empty" }, new string[0], 2, true),
		(new[] { "RootRandom", "RootOrder", "RootDouble" }, new string[0], 0, true),
		(new[] { "Empty", "Empty", "Empty" }, new[] { "Roughness", "Slip", "Item" }, 1, true),
	};

	static GameData GameData()
	{
		var gameData = ScriptableObject.CreateInstance<GameData>();
		gameData.name = "DevelopmentGameData";
		gameData.stages = Enumerable.Range(1, 100).Select(n =>
		{
			var kind = StageKinds[(n - 1) % StageKinds.Length];
			var stage = ScriptableObject.CreateInstance<StageData>();
			stage.name = $"Stage{n:000}";
			stage.radishSpriteData = RadishSpriteDatas[(RadishType)((n - 1) / 20)];
			stage.Set("height", kind.blocks.Length * 10 + 8);
			stage.stageBlockPrefabs = kind.blocks.Select(Block).ToArray();
			stage.statusAilmentBlockPrefabs = kind.ailments.Select(AilmentBlock).ToArray();
			stage.sparrowCount = kind.sparrows;
			stage.enabledGorilla = kind.gorilla;
			stage.gorillaSpeedLevel = 1 + (n - 1) / 34;
			return stage;
		}).ToArray();
		return gameData;
	}
	#endregion
}
