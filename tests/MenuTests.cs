/*
 * Checks stage select, options, the review and store dialogs, and language handling by running
 * TestGame scripts of waits, keys and clicks, then reading printed lines and scene objects. The
 * save state is set before each script runs: SetStates writes stage states in order from stage 1,
 * LocalCacheManager holds tags such as the selected stage, and InLanguage sets the device language
 * for one test. ToStageSelect waits past the title and stage start, then uses the back key to
 * reach stage select. ClearStage12 plays stage 12 to the end, starting from either the stage or
 * the stage select.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;
using static PlayTests;

/// <summary>Stage select, options, dialogs and localization.</summary>
public class MenuTests
{
	static StageNode Node(int stage) => Object("StageNode" + stage).GetComponent<StageNode>();
	const string ToStageSelect = "wait 4\nkey Escape\nwait 2";

	static void SetStates(params StageState[] states)
	{
		// Index i sets the state of stage i + 1, and stages beyond the array keep their state.
		for (int i = 0; i < states.Length; i++) Stage(i + 1).StageState = states[i];
	}

	/// <summary>Runs the test with the device in the language, as UNITY_SYSTEM_LANGUAGE sets it.</summary>
	static void InLanguage(string language, Action test)
	{
		// The variable is set for the whole process, so every game the test builds sees it. The
		// finally block clears it even when an assertion fails.
		Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", language);
		try { test(); }
		finally { Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null); }
	}

	[Fact]
	public void StageSelectShowsTheViewedNodesAndOpensOnTheLastSelectedStage()
	{
		using var game = new TestGame();
		SetStates(StageState.Cleared, StageState.Cleared, StageState.Skipped);
		// Each finished stage reveals the next one, so with stages 1 to 3 cleared or skipped, 4
		// stages are viewed.
		Assert.Equal(4, GameDataManager.GameData.ViewedStageCount);
		var output = game.Run(ToStageSelect + "\nshow");
		Assert.Contains("ad banner show", output);
		Assert.Contains("button StageNode4: interactable\n  button StageNode5: not interactable", output);
		Assert.Contains("text StageNumberingText: Stage 4\n  text SettingsButton", output);
		Assert.True(Node(2).clearEffect.activeSelf);
		Assert.False(Node(3).clearEffect.activeSelf);
		// The view opens on stage 4, the last selected stage: that is index 3 out of 99 steps
		// across 100 nodes, giving 3/99.
		Assert.Equal(3f / 99f, TestGame.Find<ScrollRect>("StageScroll").horizontalNormalizedPosition, 0.001f);

		output = game.Run("click StageNode2\nwait 2");
		Assert.Contains("animator StageNode2 Select\nanimator StageSelectCanvas FadeOut", output);
		Assert.Contains("ad banner close", output);
		Assert.Equal(2, GameManager.Instance.StageData.StageNumbering);
	}

	[Fact]
	public void TheNewestNodeWaitsHiddenForTheClearOrSkipReveal()
	{
		// Three cases are checked: a clear tag, a clear tag with the override flag, and a skip
		// tag. Each tuple says whether node 2 stays hidden until it appears.
		foreach (var (tag, overridden, hidden) in new[] { (Const.StageClearIndexTag, false, true), (Const.StageClearIndexTag, true, false), (Const.StageSkipIndexTag, false, true) })
		{
			using var game = new TestGame();
			SetStates(StageState.Cleared);
			game.Run("wait 4");
			// The tags are saved after the stage has started and before the back key, so the
			// reveal is pending when stage select opens.
			LocalCacheManager.Save(tag, 0);
			if (overridden) LocalCacheManager.Save(Const.StageClearOverrideFlagTag, true);
			game.Run("key Escape\nwait 0.6");
			Assert.Equal(!hidden, Node(2).button.interactable);
			var output = game.Run("wait 4");
			// Node 1 plays its Clear animation for a clear, with or without the override, but not
			// for a skip.
			Assert.Equal(overridden || tag == Const.StageClearIndexTag, output.Contains("animator StageNode1 Clear"));
			// Only a hidden node plays Appear; with the override, node 2 is shown at once.
			Assert.Equal(hidden, output.Contains("animator StageNode2 Appear"));
			Assert.True(Node(2).button.interactable);
		}
	}

	[Fact]
	public void TheBackKeyAsksToQuitExceptWhileOptionsAreOpen()
	{
		using var game = new TestGame();
		var output = game.Run(ToStageSelect + "\nkey Escape\ndialog cancel\nwait 1.1\nclick SettingsButton\nwait 1");
		Assert.Single(output.Split('\n'), l => l == "dialog 大根にしがみつく女子高生: 終了しますか？ [OK/キャンセル]");
		// While options are open, the back key closes them instead of asking to quit.
		Assert.DoesNotContain("dialog", game.Run("key Escape\nwait 1.2"));
		Assert.Contains("scene unload Option", game.Output);
		Assert.Contains("dialog", game.Run("key Escape"));
		Assert.False(Host.Execute("dialog ok"));
		// After OK, no live objects remain.
		Assert.Empty(Player.LiveObjects());
	}

	[Fact]
	public void TheSkyBandFollowsTheScrollAndTheTilesCoverTheStages()
	{
		using var game = new TestGame();
		game.Run(ToStageSelect);
		var scroll = TestGame.Find<ScrollRect>("StageScroll");
		var sky = TestGame.Find<Image>("SkyImage").material;
		int lerp = Shader.PropertyToID("_TexLerp");
		// Each scroll position is held for 1.5 seconds so the sky can ease to its band. Going from
		// 0.9 back to 0.41 checks the move in the other direction.
		foreach (var (position, band) in new[] { (0.5f, 1f), (0.9f, 2f), (0.41f, 1f), (0.1f, 0f) })
		{
			scroll.horizontalNormalizedPosition = position;
			game.Run("wait 1.5");
			Assert.Equal(band, sky.GetFloat(lerp), 0.05f);
		}
		var tiles = Object("BackgroundTiles").transform;
		Assert.Equal(1 + 13 * 2 + 3, tiles.childCount);
		Assert.True(Enumerable.Range(0, tiles.childCount).Max(i => tiles.GetChild(i).localPosition.x) >= 100 * 150 * 0.5f - 640);
	}

	[Fact]
	public void TrophiesShowWhereEveryStageOfTheirRangeIsCleared()
	{
		using var game = new TestGame();
		// Stages 1 to 10 are all cleared, so Trophy10 shows. Stage 15 is only skipped, so Trophy20
		// stays hidden. The sheet shows because one trophy does.
		SetStates(Enumerable.Repeat(StageState.Cleared, 20).ToArray());
		Stage(15).StageState = StageState.Skipped;
		game.Run(ToStageSelect);
		Assert.True(Object("Trophy10").activeSelf);
		Assert.False(Object("Trophy20").activeSelf);
		Assert.False(Object("Trophy30").activeSelf);
		Assert.True(Object("TrophySheet").activeSelf);

		using var none = new TestGame();
		SetStates(StageState.Cleared, StageState.Skipped);
		// One clear and one skip give no trophy, so the sheet is hidden.
		none.Run(ToStageSelect);
		Assert.False(Object("TrophySheet").activeSelf);
	}

	[Fact]
	public void OptionsKeepTheSoundSettingAndApplyANewLanguage()
	{
		string data;
		using (var game = new TestGame())
		{
			// The data path is kept so the second game starts on the same save.
			data = game.DataPath;
			var output = game.Run(ToStageSelect + "\nclick SettingsButton\nwait 1\nshow");
			Assert.Contains("text VersionText: 1.0", output);
			Assert.Contains("text LanguageButton: English", output);
			// SoundOnButton switches the sound off, which puts the listener volume at 0.
			game.Run("click SoundOnButton");
			Assert.Equal(0f, AudioListener.volume);
			// One language click moves English to Simplified Chinese. Closing options reloads
			// StageSelect, so its texts come up in the new language.
			output = game.Run("click PrivacyPolicyButton\nclick LanguageButton\nclick CloseButton\nwait 2\nshow");
			Assert.Contains("url http://www.developer.example/public/privacy/", output);
			Assert.Contains("scene load StageSelect", output);
			Assert.Contains("text SettingsButton: 选项", output);
			Assert.Contains("text StageNumberingText: 第一根", output);
		}
		using (var again = new TestGame(data))
		{
			var output = again.Run("wait 4\nshow");
			// No sound lines appear because the sound-off setting was saved; the language was
			// saved too.
			Assert.DoesNotContain("sound ", output);
			Assert.Contains("text StageNumberingText: 第一根", output);
		}
	}

	[Fact]
	public void TheLanguageButtonCyclesTheFourLanguagesAndTheBackKeyCloses()
	{
		using var game = new TestGame();
		game.Run(ToStageSelect + "\nclick SettingsButton\nwait 1");
		// Select is lazy, so the four clicks run only when ToArray enumerates it on the next line,
		// once per element and in order.
		var names = Enumerable.Range(0, 4).Select(_ => { game.Run("click LanguageButton"); return TestGame.Find<Text>("LanguageButton").text; });
		Assert.Equal(new[] { "简体中文", "繁體中文", "日本語", "English" }, names.ToArray());
		var output = game.Run("key Escape\nwait 1");
		Assert.Contains("animator OptionCanvas End", output);
		Assert.Contains("scene unload Option", output);
		// After a full cycle, the back key closes options without loading StageSelect again.
		Assert.DoesNotContain("scene load StageSelect", output);
	}

	static string ClearStage12(TestGame game)
	{
		// The save names stage 12 as selected, so the Stage scene starts on it.
		LocalCacheManager.Save(Const.SelectStageTag, Stage(12));
		// As a node's click does from the stage select.
		if (UnityEngine.SceneManagement.SceneManager.GetSceneByName("StageSelect").isLoaded) UnityEngine.SceneManagement.SceneManager.LoadScene("Stage");
		// Fifty climbs clear stage 12, and HomeButton leaves the result screen.
		return game.Run(Opening + Climb(50) + "wait 2\nclick HomeButton\nwait 1");
	}

	[Fact]
	public void TheReviewDialogAsksOnceFromStageTenAndYesOpensTheStore()
	{
		using var game = new TestGame();
		// Stage 12 is past ten, so the clear brings up the review dialog; Yes logs the answer and
		// opens the store.
		var output = ClearStage12(game) + game.Run("click ReviewYesButton\nwait 2");
		Assert.Contains("scene load ReviewDialog", output);
		Assert.Contains("analytics Review StageName=Stage012 Transition=True\nurl market://details?id=jp.zalrara.radish", output);
		Assert.Contains("scene unload ReviewDialog", output);
		Assert.Contains("scene load StageSelect", output);

		// A second clear of the same stage does not ask again and goes straight to stage select.
		output = game.Run("wait 1") + ClearStage12(game) + game.Run("wait 1");
		Assert.DoesNotContain("ReviewDialog", output);
		Assert.Contains("scene load StageSelect", output);

		using var declined = new TestGame();
		ClearStage12(declined);
		// The back key held for a few frames is one answer.
		for (int frame = 0; frame < 5; frame++)
		{
			// The key is held for five frames, yet only one decline is logged.
			Input.HoldKey(KeyCode.Escape);
			Player.Frame();
		}
		output = declined.Run("wait 2");
		Assert.Single(declined.Lines, l => l.StartsWith("analytics Review StageName=Stage012 Transition=False"));
		Assert.DoesNotContain("url", declined.Output);
		Assert.Contains("scene load StageSelect", output);
	}

	[Fact]
	public void TheAppStoreDialogOpensTheStoreOnlyOnYes()
	{
		using var game = new TestGame();
		var output = game.Run(ToStageSelect + "\nclick AppliStoreButton\nwait 1\nclick StoreNoButton\nwait 1");
		Assert.Contains("analytics AppliStore AppliName=Ojichu Transition=False", output);
		Assert.DoesNotContain("url", output);
		Assert.Contains("scene unload AppliStoreDialog", output);
		output = game.Run("click AppliStoreButton\nwait 1\nclick StoreYesButton\nwait 1");
		Assert.Contains("analytics AppliStore AppliName=Ojichu Transition=True\nurl market://details?id=com.zalrara.Ojichu", output);
	}

	[Fact]
	public void JapaneseWordsNumberStagesInKanjiAndKeepTheScenesImages() => InLanguage("Japanese", () =>
	{
		using var game = new TestGame();
		Assert.Equal("title_ja", TestGame.Find<Image>("TitleLogo").sprite.name);
		LocalCacheManager.Save(Const.SelectStageTag, Stage(12));
		var output = game.Run("wait 4\nshow");
		// The size text writes 12 in kanji, while StageNumberingH keeps digits, and Japanese sets
		// no font.
		Assert.Contains("text SizeText: 一二本目", output);
		Assert.Contains("text StartButtonText: スタート", output);
		Assert.Equal("12本目", Stage(12).StageNumberingH);
		Assert.Null(TestGame.Find<Text>("StartButtonText").font);
	});

	[Fact]
	public void EnglishPicksItsFontsImagesObjectsAndMovesTheReviewText()
	{
		using var game = new TestGame();
		Assert.Equal("title_en", TestGame.Find<Image>("TitleLogo").sprite.name);
		ClearStage12(game);
		Assert.Equal("EnglishFont", TestGame.Find<Text>("StartButtonText").font.name);
		Assert.Equal("Stage 12", Stage(12).StageNumberingV);
		// In English the review text is empty, and ReviewEnglishText carries the words instead.
		Assert.Equal("", TestGame.Find<Text>("ReviewText").text);
		Assert.True(Object("ReviewEnglishText").activeSelf);
		Assert.NotEmpty(TestGame.Find<Text>("ReviewEnglishText").text);
		// After declining the review, the store dialog shows the English banner and hides the
		// Japanese one.
		game.Run("click ReviewNoButton\nwait 3\nclick AppliStoreButton\nwait 1");
		Assert.True(Object("AppBanner_en").activeSelf);
		Assert.False(Object("AppBanner_ja").activeSelf);
	}
}
