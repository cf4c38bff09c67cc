/*
 * Drives the game with TestGame scripts of taps and waits on chosen stages until each status
 * ailment takes hold, then checks the girl's values, animations, audio snapshot and camera filters
 * while it lasts and after it ends. Launch saves the selected stage before running the opening,
 * and ClimbUntil or Until repeat a tap and a wait until the output or a condition shows the
 * ailment. Private state is read by reflection: the ailment's cure height and the girl's power
 * function. Girl reads GameManager.Instance on each access, so it always follows the game the
 * current test launched.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestGame;
using static PlayTests;

/// <summary>Items, status ailments and status ailment blocks.</summary>
public class AilmentTests
{
	static Girl Girl => GameManager.Instance.girl;
	/// <summary>
	/// Finds the scene object named after the ailment type, for example "Darkness", and takes its
	/// component of that type.
	/// </summary>
	static T Ailment<T>() where T : StatusAilment => Object(typeof(T).Name).GetComponent<T>();

	/// <summary>
	/// Gives the name of the audio mixer snapshot currently applied, reached through the Darkness
	/// ailment; it is null when none is current. The tests expect "Darkness", "Wave" or "Default".
	/// </summary>
	static string Snapshot => Ailment<Darkness>().defaultSnapshot.audioMixer.current?.name;

	/// <summary>
	/// Reads the private cureHeight field by reflection, so renaming that field breaks this helper
	/// at run time rather than at compile time.
	/// </summary>
	static float CureHeight(StatusAilment ailment) => (float)typeof(StatusAilment).GetField("cureHeight", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ailment);

	/// <summary>
	/// The selected stage is saved before the opening script runs, so the stage scene starts on it.
	/// </summary>
	static TestGame Launch(int stage)
	{
		var game = new TestGame();
		LocalCacheManager.Save(Const.SelectStageTag, Stage(stage));
		game.Run(Opening);
		return game;
	}

	/// <summary>Climbs until the output shows the line; gives what was printed.</summary>
	static string ClimbUntil(TestGame game, string line, float interval = 0.3f) => game.Until(() => game.Output.Contains(line), $"tap\nwait {interval}", 60);

	/// <summary>
	/// Calls the girl's private power function with base power 5 and a climb count. A result of 5
	/// means nothing changes her power; for example, Roughness gives 6, 4 and 6 for counts 1, 2 and
	/// 3.
	/// </summary>
	static float Power(int climbCount) => ((Func<float, int, float>)typeof(Girl).GetField("getPowerFunc", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Girl))(5f, climbCount);

	[Fact]
	public void DarknessPutsOnSunglassesAndEndsAfterItsHeight()
	{
		using var game = Launch(4);
		var item = Object("ItemDarkness");
		// The item starts at level 1, which matches the animator's Level parameter checked below.
		Assert.Equal("level1", item.GetComponentInChildren<ItemLevel>().GetComponent<SpriteRenderer>().sprite.name);
		var output = ClimbUntil(game, "animator Darkness Begin");
		Assert.Contains("sound se_ojyamaGet\nspritestudio ItemAnimation pop", output);
		var girlAnimation = Girl.GirlAnimation;
		// The sunglasses texture goes on the first material of both the normal and the fat climb
		// animation, while the second material keeps no texture.
		Assert.Same(girlAnimation.sunglassesTexture, girlAnimation.climbAnimation.TableMaterial[0].mainTexture);
		Assert.Same(girlAnimation.sunglassesTexture, girlAnimation.climbFatAnimation.TableMaterial[0].mainTexture);
		Assert.Null(girlAnimation.climbAnimation.TableMaterial[1].mainTexture);
		Assert.Equal(1, Ailment<Darkness>().GetComponent<Animator>().GetInteger("Level"));
		Assert.Equal("Darkness", Snapshot);
		// The cure height is read while the ailment is active, because the end height is checked
		// against it.
		float cure = CureHeight(Ailment<Darkness>());
		game.Run("wait 0.5");
		// Half a second after pickup the item is destroyed, and Unity's object truth test is false
		// for a destroyed object.
		Assert.False(item);

		ClimbUntil(game, "animator Darkness End");
		// The end comes at or just above the cure height; the extra 1.2 leaves room for the taps
		// made before the output shows End.
		Assert.InRange(Girl.ClimbHeight, cure, cure + 1.2f);
		Assert.Same(girlAnimation.sunglassesNoneTexture, girlAnimation.climbAnimation.TableMaterial[0].mainTexture);
		Assert.Equal("Default", Snapshot);
	}

	[Fact]
	public void ConfusionAndWaveEaseTheirFiltersInAndOut()
	{
		using var game = Launch(4);
		var dream = TestGame.Find<CameraFilterPack_Distortion_Dream2>("Main Camera");
		var wave = TestGame.Find<CameraFilterPack_Distortion_Wave_Horizontal>("Main Camera");
		// Confusion turns on the dream filter and routes the BGM to the Confusion mixer group.
		game.Until(() => dream.enabled, "tap\nwait 0.3", 60);
		Assert.Equal("Confusion", SoundManager.Instance.bgmSource.outputAudioMixerGroup.name);
		// After 1.1 seconds the ease-in is over: distortion is about 30 and length about 0.5.
		game.Run("wait 1.1");
		Assert.Equal(30f, dream.Distortion, 0.5f);
		Assert.Equal(0.5f, dream.Length, 0.05f);

		game.Until(() => wave.enabled, "tap\nwait 0.3", 60);
		Assert.Equal("Wave", Snapshot);
		game.Run("wait 1.1");
		Assert.Equal(10f, wave.Length, 0.2f);
		// Climbing on cures the confusion first: its filter eases out, then turns off.
		Assert.False(dream.enabled);
		// Once confusion is cured, the BGM goes back to the "BGM" group.
		Assert.Equal("BGM", SoundManager.Instance.bgmSource.outputAudioMixerGroup.name);
		// Twelve more climbs cure the wave, and its length eases back to about 0 before the filter
		// turns off.
		game.Run("wait 2\n" + Climb(12) + "wait 1.2");
		Assert.False(wave.enabled);
		Assert.InRange(wave.Length, -0.2f, 0.2f);
	}

	[Fact]
	public void OverweightMakesHerFatAndRestoresHerValues()
	{
		using var game = Launch(5);
		// The five values are kept as one tuple so that the later check compares them all at once.
		var before = (Girl.gravity, Girl.power, Girl.withstandTime, Girl.fatiguePower, Girl.fatigueWithstandTime);
		// A power of 10 is the sign that Overweight has begun.
		game.Until(() => Girl.power == 10f, "tap\nwait 0.3", 60);
		// While she is fat, gravity is half of Physics gravity and withstand time is 0.
		Assert.Equal(Physics.gravity.y * 0.5f, Girl.gravity);
		Assert.Equal(0f, Girl.withstandTime);
		Assert.True(Girl.GirlAnimation.climbFatAnimation.gameObject.activeSelf);
		Assert.False(Girl.GirlAnimation.climbAnimation.gameObject.activeSelf);
		Assert.True(Object("FatEffect").GetComponent<ParticleSystem>().isPlaying);
		Assert.Contains("spritestudio ClimbFat climb", game.Run(Climb(1)));

		var overweight = Ailment<Overweight>();
		// Calling End directly restores all five values and the normal climb animation.
		overweight.End();
		Assert.Equal(before, (Girl.gravity, Girl.power, Girl.withstandTime, Girl.fatiguePower, Girl.fatigueWithstandTime));
		Assert.True(Girl.GirlAnimation.climbAnimation.gameObject.activeSelf);
		// End runs once a Begin: a second End leaves what is there.
		Girl.power = 99f;
		overweight.End();
		Assert.Equal(99f, Girl.power);
	}

	[Fact]
	public void SlipPlaysItsEffectAndRestoresHerValues()
	{
		using var game = Launch(5);
		var before = (Girl.gravity, Girl.power, Girl.withstandTime, Girl.fatiguePower, Girl.fatigueWithstandTime);
		// This climb uses a 0.4 second interval between taps instead of the default 0.3.
		var output = ClimbUntil(game, "spritestudio SlipEffect start", 0.4f);
		// Overweight has ended before the Slip begins, so the Slip keeps her own values.
		Assert.False(Girl.GirlAnimation.climbFatAnimation.gameObject.activeSelf);
		Assert.Contains("spritestudio SlipEffect wait", game.Run("wait 0.6"));
		// Slip sets power to 10 and withstand time to 0 itself, and it takes the fatigue values
		// from its own component.
		Assert.Equal(10f, Girl.power);
		Assert.Equal(0f, Girl.withstandTime);
		var slip = Ailment<Slip>();
		var fatigue = (slip.fatiguePower, slip.fatigueWithstandTime);
		Assert.Equal(fatigue, (Girl.fatiguePower, Girl.fatigueWithstandTime));

		// Cure ends the Slip: its effect plays "end", its object is hidden and her values come
		// back.
		Girl.Cure();
		game.Run("wait 0.6");
		Assert.Contains("spritestudio SlipEffect end", game.Output);
		Assert.False(slip.effectAnimation.gameObject.activeSelf);
		Assert.Equal(before, (Girl.gravity, Girl.power, Girl.withstandTime, Girl.fatiguePower, Girl.fatigueWithstandTime));
	}

	[Fact]
	public void BadWithDirectionsTurnsTheCameraAndBack()
	{
		using var game = Launch(5);
		var camera = Object("Main Camera").transform;
		var bad = Ailment<BadWithDirections>();
		// An effect height of 100 keeps the ailment active for the whole test.
		bad.effectHeight = 100f;
		// A cure height below 1000 is taken as the sign that the ailment has begun.
		game.Until(() => CureHeight(bad) < 1000f, "tap\nwait 0.3", 60);
		game.Run("wait 1.1");
		// After 1.1 seconds the camera has rolled 30 degrees around z.
		Assert.Equal(30f, camera.eulerAngles.z, 0.5f);
		bad.End();
		game.Run("wait 1.1");
		Assert.True(camera.rotation == Quaternion.identity);
	}

	[Fact]
	public void RoughnessAlternatesThePowerByClimbCountUntilItsCureHeight()
	{
		using var game = Launch(1);
		var roughness = Ailment<Roughness>();
		// The cure height lies 3 above the height at which Roughness begins.
		roughness.effectHeight = 3f;
		game.Run(Climb(2));
		float began = Girl.ClimbHeight;
		// Begin is called directly here, with no item picked up.
		roughness.Begin();
		Assert.Equal(new[] { 6f, 4f, 6f }, new[] { Power(1), Power(2), Power(3) });
		// The power for count 1 going back to 5 shows that Roughness has ended, and the test
		// allows at most 10 taps.
		game.Until(() => Power(1) == 5f, "tap\nwait 0.3", 10);
		// The end comes between 3 and 4.5 above the starting height, because taps go past the cure
		// height.
		Assert.InRange(Girl.ClimbHeight, began + 3f, began + 4.5f);
	}

	[Fact]
	public void AilmentBlocksActWhileSheIsInsideThem()
	{
		using var game = Launch(8);
		var before = (Girl.gravity, Girl.power, Girl.withstandTime);
		// Inside the first block the power alternates between 5.5 on odd counts and 2.5 on even
		// counts; leaving the block puts it back to 5.
		game.Until(() => Power(1) == 5.5f, "tap\nwait 0.3", 30);
		Assert.Equal(2.5f, Power(2));
		game.Until(() => Power(1) == 5f, "tap\nwait 0.3", 30);

		var slip = Object("StatusAilmentBlockSlip(Clone)").GetComponent<StatusAilmentBlockSlip>();
		// Inside the Slip block she takes the block's power and gravity, and her withstand time is
		// 0.
		game.Until(() => Girl.power == slip.power && Girl.gravity == slip.gravity, "tap\nwait 0.3", 30);
		Assert.Equal(0f, Girl.withstandTime);
		// Leaving the Slip block restores all three values.
		game.Until(() => Girl.gravity == before.gravity, "tap\nwait 0.3", 30);
		Assert.Equal(before, (Girl.gravity, Girl.power, Girl.withstandTime));

		// The item block has no effect of its own.
		game.Until(() => Object("StatusAilmentBlockItem(Clone)") != null, "tap\nwait 0.3", 30);
		// Eight climbs take her through the item block with no change to her values.
		game.Run(Climb(8));
		Assert.Equal(before, (Girl.gravity, Girl.power, Girl.withstandTime));
		Assert.Equal(5f, Power(1));
	}
}
