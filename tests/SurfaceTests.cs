/*
 * Covers the remaining components: the success screen and its scrolling ad text, the camera shake,
 * the option sound, canvas scaling by screen shape, the scene changer and the debug overlay. These
 * are driven by command scripts, while the Tuple and JsonHelper utilities are called directly.
 * Object gives null when no live object has the name, whereas Find throws.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;
using static PlayTests;

/// <summary>The rest of what the code offers.</summary>
public class SurfaceTests
{

	[Fact]
	public void SuccessScrollsItsAdTitleSetsItsChildrenAndPlaysWhatItsEventsName()
	{
		using var game = new TestGame();
		var output = game.Run(Opening + Climb(35) + "wait 1.5");
		Assert.Contains("spritestudio SuccessGirl jump_glad", output);
		Assert.True(Object("ConfettiLeft").activeSelf && Object("ConfettiRight").activeSelf);
		var text = (RectTransform)Object("NativeAdText").transform;
		// Samples the text's x every 0.1 s for six seconds; it must pass through 0, range beyond
		// ±300 and, at least once, jump right by over 400 between two samples as it wraps around.
		var xs = Enumerable.Range(0, 60).Select(_ => { game.Run("wait 0.1"); return text.anchoredPosition.x; }).ToList();
		Assert.Contains(0f, xs);
		Assert.True(xs.Min() < -300f && xs.Max() > 300f);
		Assert.Contains(Enumerable.Range(1, 59), i => xs[i] > xs[i - 1] + 400f);
	}

	[Fact]
	public void TheCameraShakesOnAFallAndComesBack()
	{
		using var game = new TestGame();
		game.Run(Opening + Climb(10));
		var camera = Object("Main Camera").transform;
		// Waits up to 100 steps of 0.05 s for the fall's shake to move the camera; 0.6 s later it
		// must be back at exactly 0.
		game.Until(() => camera.position.y != 0f, "wait 0.05", 100);
		game.Run("wait 0.6");
		Assert.Equal(0f, camera.position.y);
	}

	[Fact]
	public void OptionPlaysTheSoundItsOpeningNames()
	{
		using var game = new TestGame();
		Assert.Contains("sound se_button", game.Run("wait 4\nkey Escape\nwait 2\nclick SettingsButton\nwait 1"));
	}

	[Fact]
	public void TheCanvasScalesByWidthOnNarrowScreens()
	{
		try
		{
			// 1125x2436 is narrower than 640x1136 (ratio 0.46 against 0.56), so the scaler matches
			// width (0); the finally block restores the default size for later tests.
			Screen.width = 1125;
			Screen.height = 2436;
			using var game = new TestGame();
			game.Run("wait 1");
			Assert.Equal(0f, TestGame.Find<CanvasScaler>("StageCanvas").matchWidthOrHeight);
		}
		finally
		{
			Screen.width = 640;
			Screen.height = 1136;
		}
		using var normal = new TestGame();
		normal.Run("wait 1");
		Assert.Equal(1f, TestGame.Find<CanvasScaler>("StageCanvas").matchWidthOrHeight);
	}

	[Fact]
	public void SceneChangerChangesOnceAfterItsInterval()
	{
		using var game = new TestGame();
		game.Run("wait 3");
		var changer = new GameObject("Changer").AddComponent<SceneChanger>();
		changer.interval = 1f;
		// The second call comes while the first is pending: nothing loads at 0.9 s, StageSelect
		// loads by 1.1 s and Option never loads.
		changer.ChangeScene("StageSelect");
		changer.ChangeScene("Option");
		Assert.DoesNotContain("scene load", game.Run("wait 0.9"));
		var output = game.Run("wait 0.2\nwait 1");
		Assert.Contains("scene load StageSelect", output);
		Assert.DoesNotContain("scene load Option", output);
	}

	[Fact]
	public void TheDebugOverlayDrawsTheTimeAndTheSplashForItsPeriod()
	{
		using var game = new TestGame();
		// Turned on twice, it still makes one overlay.
		AAFQMenu.debugRaycast = true;
		AAFQMenu.debugRaycast = true;
		game.Run("wait 1");
		Assert.Single(Player.LiveObjects(), g => g.name == "_NGUI FQMenu");
		Assert.StartsWith("label ", GUI.Drawn[0]);
		// The texture sits 10 from the left and at height minus 16 minus 15, which is 1105 on a
		// 1136 screen; after 14 more seconds only the label is drawn.
		Assert.Equal($"texture 32x16 at 10,{Screen.height - 16 - 15} alpha 1", GUI.Drawn[1]);
		game.Run("wait 14");
		Assert.Single(GUI.Drawn);
		game.Run("key Escape\nwait 2");
		Assert.NotNull(Object("_NGUI FQMenu"));
		// Cleared so that later tests start without the overlay.
		AAFQMenu.mInstance = null;
	}

	[Fact]
	public void TupleComparesByValueAndUnpacks()
	{
		var a = new Tuple<int, string, float, object>(1, "a", 2f, null);
		Assert.True(a == new Tuple<int, string, float, object>(1, "a", 2f, null));
		Assert.Equal(a.GetHashCode(), new Tuple<int, string, float, object>(1, "a", 2f, null).GetHashCode());
		Assert.True(a != new Tuple<int, string, float, object>(1, null, 2f, null));
		Assert.False(a.Equals("a"));
		string unpacked = null;
		// Unpack passes the four items in order; 2f formats as "2", so the result is "1a2".
		a.Unpack((i, s, f, o) => unpacked = $"{i}{s}{f}");
		Assert.Equal("1a2", unpacked);
	}

	[Fact]
	public void JsonHelperReadsArraysByTypeAndByTypeName()
	{
		const string json = "[{\"id\": 1, \"word\": \"a\"}, {\"id\": 2, \"word\": \"b\"}]";
		Assert.Equal(new[] { 1, 2 }, JsonHelper.JsonToArray<LanguageData>(json).Select(d => d.id));
		Assert.Equal("b", ((LanguageData)JsonHelper.GetJsonArray(json, "LanguageData")[1]).word);
		Assert.Equal(2, JsonHelper.GetJsonArray(json, typeof(LanguageData)).Length);
	}
}
