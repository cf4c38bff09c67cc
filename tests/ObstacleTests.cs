/*
 * Covers root hairs, sensors, sparrows, the gorilla, continue and stage skip by running scripts
 * against chosen stages. Launch seeds Unity's random generator with a fixed number and saves the
 * selected stage; most tests then run Opening and climbs. The timing methods of each root kind are
 * private, so Times calls them by reflection on components built through Player.BuildAsset.
 * Continue and skip tests write failedCount into the save data directly to meet their chance and
 * skip rules.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;
using static PlayTests;

/// <summary>Obstacles, continue after a hit, skip a stage.</summary>
public class ObstacleTests
{
	static GameManager Game => GameManager.Instance;

	static TestGame Launch(int stage, int seed = 1)
	{
		var game = new TestGame();
		// A fixed seed makes the random picks repeat from run to run; one test uses seed 9 instead
		// of 1.
		UnityEngine.Random.InitState(seed);
		LocalCacheManager.Save(Const.SelectStageTag, Stage(stage));
		return game;
	}

	[Fact]
	public void RootHairsComeUpWithTheRadishSuffixAndTheirColliderIsOnOnlyWhileUp()
	{
		using var game = Launch(26);
		// Only waits run here, with no Opening, and the root's collider is off while it is down.
		var output = game.Run("wait 2.5");
		var root = Object("FibrousRoot").GetComponent<Collider>();
		Assert.False(root.enabled);
		output += game.Until(() => game.Output.Contains("spritestudio Hair bound_black"));
		// From "bound" through "down" the collider stays on, and 0.35 seconds later it is off.
		Assert.True(root.enabled);
		output += game.Until(() => game.Output.Contains("spritestudio Hair down_black"));
		Assert.True(root.enabled);
		output += game.Run("wait 0.35");
		Assert.False(root.enabled);
		// Outside play the hair comes up without its appear sound.
		Assert.DoesNotContain("se_hairAppear", output);
	}

	/// <summary>
	/// Calls each named private method in turn on the same root, so stateful kinds move forward
	/// between calls.
	/// </summary>
	static float[] Times(FibrousRootParent root, params string[] calls) =>
		calls.Select(m => (float)root.GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(root, null)).ToArray();

	[Fact]
	public void EachRootKindGivesItsTimings()
	{
		T Root<T>() where T : FibrousRootParent => Player.BuildAsset(() => new GameObject().AddComponent<T>());
		var fixedRoot = Root<FibrousRoot>();
		fixedRoot.firstOffsetTime = 0.2f;
		fixedRoot.enableTime = 1f;
		// The fixed kind gives first offset 0.2 and enable 1 as set; its disable value 1.5 comes
		// from the component, and enable repeats as 1.
		Assert.Equal(new[] { 0.2f, 1f, 1.5f, 1f }, Times(fixedRoot, "FirstOffsetTime", "NextEnableTime", "NextDisableTime", "NextEnableTime"));

		var order = Root<FibrousRootOrder>();
		order.disableTime = new[] { 1f, 2f };
		order.enableTime = new[] { 0.5f, 0.6f, 0.7f };
		// The order kind steps through each array on its own and wraps around: enable goes 0.5,
		// 0.6, 0.7, 0.5, and disable goes 1, 2, 1.
		Assert.Equal(new[] { 0.5f, 1f, 0.6f, 2f, 0.7f, 1f, 0.5f }, Times(order, "NextEnableTime", "NextDisableTime", "NextEnableTime", "NextDisableTime", "NextEnableTime", "NextDisableTime", "NextEnableTime"));

		var twice = Root<FibrousRootDoubleAction>();
		twice.enableTime = 1f;
		twice.disableTime = 2f;
		// The double action kind gives 1, 0, 0, 2 and then starts over with 1, 0.
		Assert.Equal(new[] { 1f, 0f, 0f, 2f, 1f, 0f }, Times(twice, "NextEnableTime", "NextDisableTime", "NextEnableTime", "NextDisableTime", "NextEnableTime", "NextDisableTime"));

		var random = Root<FibrousRootRandom>();
		random.enableTimeMin = 0.5f;
		random.enableTimeMax = 1f;
		Assert.All(Times(random, "NextEnableTime", "NextEnableTime", "NextEnableTime"), t => Assert.InRange(t, 0.5f, 1f));
		// Only the enable bounds were set, yet the first offset stays within 0 to 1.5 and disable
		// within 1.5 to 2.5.
		Assert.All(Times(random, "FirstOffsetTime", "FirstOffsetTime"), t => Assert.InRange(t, 0f, 1.5f));
		Assert.All(Times(random, "NextDisableTime", "NextDisableTime"), t => Assert.InRange(t, 1.5f, 2.5f));

		var select = Root<FibrousRootRandomSelect>();
		select.disableTime = new[] { 1f, 3f };
		select.enableTime = new[] { 0.5f };
		// The random select kind draws each disable time from its array; with one enable entry, it
		// always gives 0.5.
		Assert.All(Times(select, "NextDisableTime", "NextDisableTime", "NextDisableTime"), t => Assert.Contains(t, select.disableTime));
		Assert.Equal(0.5f, Times(select, "NextEnableTime").Single());
	}

	[Fact]
	public void RootsSoundOnlyDuringPlayAndAHitWithNoContinueEndsAtOnce()
	{
		using var game = Launch(2, seed: 9);
		var output = game.Run(Opening + Climb(40));
		// With seed 9, climbing on stage 2 hits a root with no continue offered, and the stage
		// ends as FailedObstacle.
		int end = output.IndexOf("analytics StageEnd StageName=Stage002 State=FailedObstacle");
		Assert.True(end > 0);
		Assert.Contains("sound se_hairAppear", output.Substring(0, end));
		Assert.Contains("animator HitEffect Begin\nsound se_remove\nspritestudio Climb flip", output);
		Assert.Contains("scene load Failed", output);
		// After the end the hairs still move, but they make no sound.
		var after = game.Run("wait 5");
		Assert.Contains("spritestudio Hair bound", after);
		Assert.DoesNotContain("se_hairAppear", after);
	}

	/// <summary>
	/// A switch is on when its child's sprite is the sensor's onSprite, and it counts as off when
	/// the object is missing.
	/// </summary>
	static bool SwitchOn(string sensor) => Object(sensor) is GameObject g && g.GetComponentInChildren<SpriteRenderer>().sprite == g.GetComponent<FibrousRootSensor>().onSprite;

	[Fact]
	public void SensorsBringTheirRootUpAtOnceAndTheJustOnceKindStaysOn()
	{
		using var game = Launch(3);
		game.Run(Opening);
		var sensor = Object("FibrousRootSensor").GetComponent<FibrousRootSensor>();
		var output = game.Until(() => SwitchOn("FibrousRootSensor"), "tap\nwait 0.3", 40);
		// 0.05 seconds later the root's collider is already on.
		game.Run("wait 0.05");
		Assert.True(sensor.fibrousRoot.GetComponent<Collider>().enabled);
		Assert.Contains("spritestudio Hair bound", output);
		// Falling back below the switch turns it off.
		game.Until(() => !SwitchOn("FibrousRootSensor"), "wait 0.1", 40);

		using var again = Launch(3);
		again.Run(Opening);
		again.Until(() => Object("FibrousRootSensorJustOnce") != null, "tap\nwait 0.3", 60);
		var once = Object("FibrousRootSensorJustOnce");
		// Something other than the girl on the switch first leaves the root for her.
		var other = new GameObject("Other");
		other.AddComponent<BoxCollider>();
		other.AddComponent<Rigidbody>();
		// The body is placed on the switch so it triggers the switch before she does; it is
		// removed 0.05 seconds later.
		other.transform.position = once.transform.position;
		again.Run("wait 0.05");
		UnityEngine.Object.Destroy(other);
		var root = once.GetComponent<FibrousRootSensor>().fibrousRoot.GetComponent<Collider>();
		again.Until(() => root.enabled, "tap\nwait 0.3", 60);
		again.Run("wait 3");
		// Three seconds after the root comes up, the just-once switch is still on.
		Assert.True(SwitchOn("FibrousRootSensorJustOnce"));
	}

	[Fact]
	public void SparrowsSpawnAtTheirHeightsAndFromSpawnersThenLeave()
	{
		using var game = Launch(2);
		game.Run(Opening);
		game.Until(() => Object("Sparrow(Clone)") != null, "tap\nwait 0.3", 40);
		// One sparrow over height 38 above 4: at 4 + 34 / 2.
		Assert.InRange(RadishManager.Instance.TotalScrollHeight, 21f, 22.2f);
		game.Until(() => Object("Sparrow(Clone)") == null, "wait 0.5", 30);

		using var spawner = Launch(6);
		spawner.Run(Opening);
		spawner.Until(() => Object("Sparrow(Clone)") != null, "tap\nwait 0.3", 40);
		// The spawner is gone once it has spawned, and its sparrow appears at height 3.
		Assert.Null(Object("SparrowSpawner"));
		Assert.True(RadishManager.Instance.TotalScrollHeight < 15f);
		Assert.Equal(3f, Object("Sparrow(Clone)").transform.position.y, 0.01f);
	}

	[Fact]
	public void TheGorillaAppearsFromTheSecondBlockAndCatchesASlowGirl()
	{
		using var game = Launch(6);
		// Nine climbs reach the second block, where the gorilla starts climbing at the stage's
		// speed level.
		game.Run(Opening + Climb(9));
		var gorilla = Object("Gorilla(Clone)").GetComponent<Gorilla>();
		Assert.True(gorilla.GetComponent<Animator>().GetBool("Climb"));
		Assert.Equal(Stage(6).gorillaSpeedLevel, gorilla.GetComponent<Animator>().GetInteger("Level"));
		Assert.True(TestGame.Find<Image>("GorillaIcon").enabled);
		// Tapping only every 1.5 seconds is too slow, so the gorilla catches her.
		var output = game.Until(() => game.Output.Contains("FailedGorilla"), "tap\nwait 1.5", 20) + game.Run("wait 1");
		Assert.Contains("sound se_remove", output);
		Assert.Contains("scene load Failed", output);
	}

	[Fact]
	public void TheGorillaSoundsOnlyNearTheScreenAndStopsNearTheGoal()
	{
		using var game = Launch(6);
		game.Run(Opening + Climb(9));
		var gorilla = Object("Gorilla(Clone)");
		// Of the three heights tried, only -5 plays the gorilla sound.
		gorilla.transform.SetPositionY(-5);
		Assert.Contains("sound se_gorilla", game.Run("wait 1"));
		gorilla.transform.SetPositionY(-12);
		Assert.DoesNotContain("sound se_gorilla", game.Run("wait 1"));
		gorilla.transform.SetPositionY(2);
		Assert.DoesNotContain("sound se_gorilla", game.Run("wait 1"));
		// This offset from her position puts the gorilla near the goal, where its Climb flag turns
		// off.
		gorilla.transform.SetPositionY(Game.girl.transform.position.y + 38 - Game.girl.ClimbHeight - 6);
		game.Run("wait 0.05");
		Assert.False(gorilla.GetComponent<Animator>().GetBool("Climb"));
	}

	[Fact]
	public void WatchingTheMovieContinuesWithoutTheNearbyRootsAndTheTime()
	{
		using var game = Launch(2);
		var output = game.Run(Opening + Climb(40));
		Assert.Contains("spritestudio Climb continu", output);
		Assert.Contains("scene load Continue", output);
		var girl = Game.girl.transform.position;
		var roots = Player.LiveObjects().Select(g => g.GetComponent<FibrousRootParent>()).Where(r => r != null).ToList();
		// A root counts as near when its distance from her in the xy plane is under 2.
		var near = roots.Where(r => (r.transform.position - girl).ToVector2().magnitude < 2f).ToList();
		Assert.NotEmpty(near);

		output = game.Run("click WatchMovieButton\nwait 2.5");
		Assert.Contains("ad movie play", output);
		Assert.Contains("scene unload Continue", output);
		Assert.Contains("spritestudio Climb return", output);
		// The near roots are destroyed and the rest stay. The record shows dashes and she is in
		// ReStart.
		Assert.All(near, r => Assert.False(r));
		Assert.All(roots.Except(near), r => Assert.True(r));
		Assert.Equal("--'--\"---", TestGame.Find<Text>("TimeRecordText").text);
		Assert.Equal(GirlState.ReStart, Game.girl.GirlState);

		output = game.Run(Climb(20) + "wait 2\nshow");
		Assert.Contains("analytics StageEnd StageName=Stage002 State=Cleared", output);
		// A stage cleared after a continue still shows dashes instead of a time.
		Assert.Contains("text TimeRecordText: Stage 2 --'--\"---", output);
	}

	[Fact]
	public void DecliningOrLettingTheGaugeRunOutEndsTheStage()
	{
		// There are two ways to end the continue: the decline button, or waiting until the gauge
		// runs out.
		foreach (var answer in new[] { "click NoThanksButton\nwait 2", "wait 2.5" })
		{
			using var game = Launch(2);
			game.Run(Opening + Climb(40));
			var gauge = TestGame.Find<RectTransform>("Gauge");
			if (answer.StartsWith("wait"))
			{
				// The gauge runs down in game time: a third of its width a second.
				float shown = gauge.offsetMax.x;
				game.Run("wait 0.5");
				// Example: 0.5 seconds at 400/3 per second takes off about 66.7.
				Assert.Equal(shown - 400f / 6f, gauge.offsetMax.x, 1f);
			}
			var output = game.Run(answer + "\nwait 1");
			// Once the gauge has run out, its right edge sits at -400.
			if (answer.StartsWith("wait")) Assert.Equal(-400f, gauge.offsetMax.x, 0.01f);
			Assert.Contains("animator ContinueCanvas Close", output);
			Assert.Contains("spritestudio Climb flip", output);
			Assert.Contains("analytics StageEnd StageName=Stage002 State=FailedContinueObstacle", output);
			Assert.Contains("scene load Failed", output);
		}
	}

	[Fact]
	public void AContinueAfterTheGorillaSendsItBackUntilTheNextTap()
	{
		using var game = Launch(6);
		// Four failures raise the chance of a continue, so the gorilla's catch offers one.
		RadishGameDataManager.RadishGameData.GetStageData(6).failedCount = 4;
		game.Run(Opening + Climb(16));
		game.Until(() => game.Output.Contains("scene load Continue"), "tap\nwait 1.5", 20);
		var gorilla = Object("Gorilla(Clone)");
		float y = gorilla.transform.position.y;
		Assert.False(gorilla.GetComponent<Animator>().GetBool("Climb"));
		game.Run("click WatchMovieButton\nwait 3");
		// The movie sets the gorilla back more than 4 lower, and it stays still until her next
		// tap.
		Assert.True(gorilla.transform.position.y < y - 4f);
		Assert.False(gorilla.GetComponent<Animator>().GetBool("Climb"));
		game.Run("tap");
		Assert.True(gorilla.GetComponent<Animator>().GetBool("Climb"));
	}

	[Fact]
	public void ContinueNeedsHeightNoEarlierContinueAndItsChance()
	{
		using var game = Launch(1);
		game.Run(Opening + Climb(5));
		// Five climbs are not enough height for a continue.
		Assert.False(Game.IsContinuePossible());
		game.Run(Climb(20));
		var rate = typeof(GameManager).GetProperty("continueRate", BindingFlags.Instance | BindingFlags.NonPublic);
		float noFailures = (float)rate.GetValue(Game);
		RadishGameDataManager.RadishGameData.GetStageData(1).failedCount = 4;
		// Four failures add 0.4 to the rate.
		Assert.Equal(noFailures + 0.4f, (float)rate.GetValue(Game), 0.001f);
		Assert.True(Game.IsContinuePossible());
		// Once a continue has opened, no further one is possible.
		Game.OpenContinue(false);
		Assert.False(Game.IsContinuePossible());
	}

	[Fact]
	public void AStageIsSkippableAfterEnoughFailuresUntilClearedButNeverTheLast()
	{
		using var game = new TestGame();
		var data = RadishGameDataManager.RadishGameData;
		data.GetStageData(5).failedCount = 2;
		// Two failures are too few and three are enough. Stage 100 is never skippable, even with
		// five failures.
		Assert.False(Stage(5).IsSkippable);
		data.GetStageData(5).failedCount = 3;
		Assert.True(Stage(5).IsSkippable);
		Stage(5).StageState = StageState.Cleared;
		Assert.False(Stage(5).IsSkippable);
		data.GetStageData(100).failedCount = 5;
		Assert.False(Stage(100).IsSkippable);
	}

	[Fact]
	public void SkippingByMovieAfterThreeFailuresRevealsTheNextStage()
	{
		using var game = new TestGame();
		// Ten climbs followed by a 4 second wait fail stage 1; the script runs this three times,
		// with a retry after each of the first two.
		var fail = Opening + Climb(10) + "wait 4\n";
		game.Run(fail + "click RetryButton\nwait 2\n" + fail + "click RetryButton\nwait 2\n" + fail);
		var output = game.Run("click SkipButton\nclick WatchSkipButton\nwait 4");
		Assert.Contains("ad movie play", output);
		Assert.Contains("analytics StageEnd StageName=Stage001 State=Skipped", output);
		Assert.Contains("scene load StageSelect", output);
		Assert.Contains("animator StageNode2 Appear", output);
		Assert.Equal(StageState.Skipped, Stage(1).StageState);
		// The skip reveals stage 2, so 2 stages are viewed.
		Assert.Equal(2, GameDataManager.GameData.ViewedStageCount);
	}

	[Fact]
	public void ContinueClearsOnlyRootsWithinItsRadius()
	{
		using var game = Launch(2);
		game.Run(Opening + Climb(8));
		var roots = Player.LiveObjects().Select(g => g.GetComponent<FibrousRootParent>()).Where(r => r != null).ToList();
		var at = roots[0].transform.position;
		// Each call destroys obstacles within radius 2 of a point. The first point is 1.9 from the
		// first root, so it is destroyed; the second is 2.1 from the last root, so it stays.
		RadishManager.Instance.DestroyObstacles(at + new Vector3(1.9f, 0), 2f);
		RadishManager.Instance.DestroyObstacles(roots.Last().transform.position + new Vector3(0, 2.1f), 2f);
		// Destroyed objects only test false after the frame has run.
		game.Run("wait 0.05");
		Assert.False(roots[0]);
		Assert.True(roots.Last());
	}
}
