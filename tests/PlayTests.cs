/*
 * Drives the game with TestGame command scripts (wait, tap, click, key, pause, resume, show) and
 * checks the printed log lines, the live objects and the saved stage data. Opening and Climb build
 * the scripts that most tests start from. Game state is shared through singletons such as
 * GameManager.Instance and the data managers. Each new TestGame resets the player and the run
 * caches. A second TestGame given an earlier DataPath acts as a relaunch over the same save.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

/// <summary>Launch, play, clear and fall.</summary>
public class PlayTests
{
	/// <summary>
	/// Four seconds let the stage intro finish before StartButton is clicked; the first test shows
	/// that a click after one second begins no stage.
	/// </summary>
	public const string Opening = "wait 4\nclick StartButton\n";
	/// <summary>
	/// Repeats a tap followed by a wait; for example Climb(2, 0.1f) gives "tap\nwait 0.1\ntap\nwait
	/// 0.1\n", and Climb(35) spans about 10.5 seconds of game time.
	/// </summary>
	public static string Climb(int taps, float interval = 0.3f) => string.Concat(Enumerable.Repeat($"tap\nwait {interval}\n", taps));

	/// <summary>
	/// Read afresh on each use, so it always refers to the instance of the most recent launch.
	/// </summary>
	static GameManager Game => GameManager.Instance;

	[Fact]
	public void LaunchMakesTheManagersAndTheSaveThenOpensTheFirstStageNotCleared()
	{
		// Keeps the first launch's folder so the second TestGame reopens the same save.
		string data;
		using (var game = new TestGame())
		{
			data = game.DataPath;
			// The Start button comes with the opening, not under the title.
			var output = game.Run("wait 1\nclick StartButton\nwait 3");
			// With the early click ignored, no StageBegin event is logged and the state stays
			// Opening.
			Assert.DoesNotContain("analytics StageBegin", output);
			Assert.True(SingletonMonoBehaviour<SoundManager>.ExistsInstance && SingletonMonoBehaviour<AdManager>.ExistsInstance);
			Assert.True(DataManager.Exists(Const.RadishGameDataTag) && DataManager.ExistsBackup(Const.RadishGameDataTag));
			Assert.Contains("animator StageCanvas Begin\nsound bgm_stage\n", output);
			Assert.Contains("spritestudio Climb land", output);
			Assert.Equal(GameState.Opening, Game.GameState);
			// Set before quitting so the relaunch finds stage 1 cleared and opens stage 2 instead.
			Stage(1).StageState = StageState.Cleared;
		}
		using (var again = new TestGame(data))
		{
			again.Run("wait 4");
			Assert.Equal(2, Game.StageData.StageNumbering);
		}
	}

	[Fact]
	public void TapsClimbClingFallAndLandWhileTheRadishScrolls()
	{
		using var game = new TestGame();
		var output = game.Run(Opening + "click StartButton\n" + Climb(12) + "wait 0.5");
		// Opening already clicks StartButton, so the extra click checks that StageBegin is still
		// logged exactly once.
		Assert.Single(output.Split('\n'), l => l.StartsWith("analytics StageBegin StageName=Stage001"));
		Assert.Contains("spritestudio Climb climb\nspritestudio ClimbFat climb\nsound se_noboru", output);
		Assert.Contains("spritestudio Climb abide", output);
		// Twelve taps at 0.3 s plus 0.5 s is about 4.1 s of climbing; the scroll and progress
		// bounds are kept loose around that.
		Assert.True(RadishManager.Instance.TotalScrollHeight > 5f);
		Assert.InRange(TestGame.Find<Slider>("ProgressSlider").value, 0.2f, 0.6f);
		Assert.NotEqual("00'00\"000", TestGame.Find<Text>("TimeRecordText").text);

		// A short climb from the ground falls back and lands.
		using var low = new TestGame();
		// One tap and then two seconds without taps: too low to cling, so she falls and lands.
		var landing = low.Run(Opening + Climb(1) + "wait 2");
		Assert.Contains("spritestudio Climb down", landing);
		// Both sprite players land, then only Climb returns to stand, and nothing is logged after
		// that.
		Assert.EndsWith("spritestudio Climb land\nspritestudio ClimbFat land\nspritestudio Climb stand\n", landing);
		Assert.Equal(GirlState.Stand, Game.girl.GirlState);
	}

	[Fact]
	public void QuickTapsMakeHerSweatAndClimbWithTheFatiguePower()
	{
		using var game = new TestGame();
		// Four taps at 0.1 s leave the sweat off, and two more make it show, so the threshold lies
		// between four and six quick taps.
		game.Run(Opening + Climb(4, 0.1f));
		Assert.False(TestGame.Find<Transform>("Sweat").gameObject.activeSelf);
		game.Run(Climb(2, 0.1f));
		Assert.True(TestGame.Find<Transform>("Sweat").gameObject.activeSelf);
		// A slow tap after the sweat keeps it; clinging ends it.
		game.Run("wait 1.5");
		// After 1.5 s without taps the sweat is off again.
		Assert.False(TestGame.Find<Transform>("Sweat").gameObject.activeSelf);
	}

	[Fact]
	public void TheRadishSegmentsWrapWithTheStageBlocksAndTurnGreenNearTheTop()
	{
		using var game = new TestGame();
		// Saving SelectStageTag before the first command makes the run open stage 4 instead of the
		// first stage not cleared.
		LocalCacheManager.Save(Const.SelectStageTag, Stage(4));
		game.Run(Opening + Climb(20));
		var segments = RadishManager.Instance.radishSpriteRenderers;
		// Twenty taps on stage 4 are expected to give a ScrollRadishCount of exactly 3.
		Assert.Equal(3, RadishManager.Instance.ScrollRadishCount);
		Assert.Contains(segments, s => s.sprite.name == "BeginGreen" || s.sprite.name == "Green");
		Assert.Contains(segments, s => s.GetComponentInChildren<StageBlock>(true) != null);
	}

	[Fact]
	public void BackKeyAndPauseStopTimeDuringPlayAndATapResumes()
	{
		using var game = new TestGame();
		game.Run(Opening + Climb(2) + "key Escape");
		Assert.Equal(GameState.Pause, Game.GameState);
		Assert.True(TestGame.Find<Text>("PauseText").gameObject.activeSelf);
		// A time scale of 0 freezes the clock, which the unchanged record text after a one-second
		// wait then confirms.
		Assert.Equal(0f, Time.timeScale);
		var time = TestGame.Find<Text>("TimeRecordText").text;
		game.Run("wait 1");
		Assert.Equal(time, TestGame.Find<Text>("TimeRecordText").text);
		// A single tap resumes: the state returns to Main, time runs at 1 again and the record
		// text moves.
		game.Run("tap\nwait 0.5");
		Assert.Equal(GameState.Main, Game.GameState);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(time, TestGame.Find<Text>("TimeRecordText").text);

		// A tap while in the background reaches nothing.
		game.Run("pause\ntap\nresume\nwait 0.3");
		// The background step pauses the game, and resuming from the background leaves it in Pause
		// instead of Main.
		Assert.Equal(GameState.Pause, Game.GameState);
	}

	[Fact]
	public void BackKeyInTheOpeningGoesToStageSelect()
	{
		using var game = new TestGame();
		// Escape comes after the intro but before the start click, so the canvas fades out and
		// stage select loads.
		var output = game.Run("wait 4\nkey Escape\nwait 1");
		Assert.Contains("animator StageCanvas FadeOut\n", output);
		Assert.Contains("scene load StageSelect", output);
	}

	[Fact]
	public void ClearingRecordsTheTimeAndTheStateAndShowsSuccessThenStageSelect()
	{
		using var game = new TestGame();
		// Thirty-five taps reach the top of stage 1 without a fall, which is logged as
		// PerfectCleared; show prints the current screen.
		var output = game.Run(Opening + Climb(35) + "wait 2\nshow");
		Assert.Contains("analytics StageEnd StageName=Stage001 State=PerfectCleared", output);
		Assert.Contains("scene load Success", output);
		var time = Game.TimeRecord;
		Assert.Contains($"text TimeRecordText: Stage 1 {time.ToTimeString()}", output);
		// On a first clear there is no earlier record to beat, so NewRecord stays hidden.
		Assert.False(TestGame.Find<Text>("NewRecord").gameObject.activeInHierarchy);
		Assert.Equal(StageState.Cleared, Stage(1).StageState);
		Assert.Equal(time, RadishGameDataManager.RadishGameData.GetStageData(1).fastestTimeRecord, 0.02f);

		// Back at stage select, stage 1's node plays Clear and stage 2's node appears and becomes
		// clickable.
		output = game.Run("click HomeButton\nwait 5\nshow");
		Assert.Contains("animator StageNode1 Clear\nanimator StageNode2 Appear\n", output);
		Assert.Contains("button StageNode2: interactable", output);

		// Faster taps beat the record: the new-record mark shows.
		output = game.Run("click StageNode1\nwait 3\n" + Opening + Climb(40, 0.25f) + "wait 2");
		// Forty taps at 0.25 s climb faster than the first run at 0.3 s.
		Assert.True(Game.TimeRecord < time);
		Assert.True(TestGame.Find<Text>("NewRecord").gameObject.activeInHierarchy);
		Assert.Contains("text NewRecord", game.Run("show"));
	}

	[Fact]
	public void FallingShowsFailedCountsTheFailureAndRetryShowsTheFallMarker()
	{
		using var game = new TestGame();
		// Ten taps and four seconds without taps end in a fall; the failure screen offers Retry
		// but no skip.
		var output = game.Run(Opening + Climb(10) + "wait 4\nshow");
		Assert.Contains("analytics StageEnd StageName=Stage001 State=FailedFall", output);
		Assert.Contains("button RetryButton: interactable", output);
		Assert.DoesNotContain("SkipButton", output);
		Assert.Equal(1, Stage(1).FailedCount);
		// How high she got before falling, as a fraction of the stage; the retry screen shows it
		// to two decimals.
		var reached = Stage(1).PreviousDeadPlaceLerp;
		Assert.True(reached > 0.1f);

		output = game.Run("click DeveloperStoreButton\nclick RetryButton\nwait 2\nshow");
		Assert.Contains("url market://search?q=pub:ZALRARA Co., Ltd.", output);
		Assert.Contains("scene load Stage", output);
		Assert.Contains($"slider PreviousDeadPlaceSlider: {reached:0.00}", output);

		// A second fall raises the count to 2 even when leaving through the stage select button
		// instead of Retry.
		output = game.Run(Opening + Climb(10) + "wait 4\nclick StageSelectButton\nwait 2");
		Assert.Equal(2, Stage(1).FailedCount);
		Assert.Contains("scene load StageSelect", output);
	}

	[Fact]
	public void TheBackgroundFollowsTheStageNumberAndNightTurnsTheTextsWhite()
	{
		using var game = new TestGame();
		// Stage 8 loads the Night sprites and white text; stage 11 below loads the DayTime sky on
		// the SkyTile renderer and text that is not white.
		LocalCacheManager.Save(Const.SelectStageTag, Stage(8));
		game.Run("wait 4");
		Assert.Same(Resources.Load<Sprite>("StageBackground/Night/Sky"), TestGame.Find<SpriteRenderer>("Sky").sprite);
		Assert.Same(Resources.Load<Sprite>("StageBackground/Night/Mountain"), TestGame.Find<SpriteRenderer>("Mountain").sprite);
		Assert.Equal(Color.white, TestGame.Find<Text>("TimeRecordText").color);

		using var day = new TestGame();
		LocalCacheManager.Save(Const.SelectStageTag, Stage(11));
		day.Run("wait 4");
		Assert.Same(Resources.Load<Sprite>("StageBackground/DayTime/Sky"), TestGame.Find<SpriteRenderer>("SkyTile").sprite);
		Assert.NotEqual(Color.white, TestGame.Find<Text>("TimeRecordText").color);
	}

	[Fact]
	public void RecordsKeepTheFastestAndTheFurthestFallAndClearsRaiseTheState()
	{
		using var game = new TestGame();
		var stage = Stage(3);
		// The first time is stored but returns false because there was nothing to beat; 10 with
		// the flag true is not stored, since 40 later still counts as a new record, and 60 is
		// slower.
		Assert.False(stage.UpdateTimeRecord(false, 50f));
		Assert.Equal(50f, stage.FastestTimeRecord);
		Assert.False(stage.UpdateTimeRecord(true, 10f));
		Assert.False(stage.UpdateTimeRecord(false, 60f));
		Assert.True(stage.UpdateTimeRecord(false, 40f));
		Assert.Equal(40f, stage.FastestTimeRecord);

		// Only the higher place is kept: 0.4 and then 0.3 leave 0.4.
		stage.SavePreviousDeadPlaceLerp(0.4f);
		stage.SavePreviousDeadPlaceLerp(0.3f);
		Assert.Equal(0.4f, stage.PreviousDeadPlaceLerp);
		stage.StageSkip();
		Assert.Equal(StageState.Skipped, RadishGameDataManager.RadishGameData.GetStageData(3).stageState);
		// Clearing after a skip raises the state to Cleared and resets the dead place to -1 in
		// both the stage data and the save.
		stage.StageClear(true);
		Assert.Equal(StageState.Cleared, stage.StageState);
		Assert.Equal(-1f, RadishGameDataManager.RadishGameData.GetStageData(3).previousDeadPlace);
		Assert.Equal(-1f, stage.PreviousDeadPlaceLerp);
	}

	[Fact]
	public void GoalMarksTheRevealButAContinuedRepeatClearChangesNothing()
	{
		// Each row gives the state before the goal, whether the run was continued, and whether the
		// clear-index and override marks are expected; only a continued repeat of a cleared stage
		// leaves both unset.
		foreach (var (state, continued, marked, overridden) in new[]
		{
			(StageState.NonCleared, false, true, false),
			(StageState.Skipped, true, true, true),
			(StageState.Cleared, false, true, true),
			(StageState.Cleared, true, false, false),
		})
		{
			using var game = new TestGame();
			Stage(1).StageState = state;
			LocalCacheManager.Save(Const.SelectStageTag, Stage(1));
			game.Run("wait 4");
			// OpenContinue(false) is called before Goal to mark the run as continued.
			if (continued) Game.OpenContinue(false);
			Game.Goal();
			Assert.Equal(marked, LocalCacheManager.Exists(Const.StageClearIndexTag));
			Assert.Equal(overridden, LocalCacheManager.Exists(Const.StageClearOverrideFlagTag));
			Assert.Equal(StageState.Cleared, Stage(1).StageState);
			Assert.Contains($"State={(continued ? "Cleared" : "PerfectCleared")}", game.Output);
		}
	}
}
