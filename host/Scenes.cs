using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Make;

/// <summary>
/// What the game's scenes hold, built in code: the objects and fields the scripts use, buttons
/// wired as the scenes wire them, and the canvas clips that end in the scripts' animation events.
/// </summary>
static class Scenes
{
	public static void Register()
	{
		Player.RegisterScene("Title", Title);
		Player.RegisterScene("Stage", Stage);
		Player.RegisterScene("StageSelect", StageSelect);
		Player.RegisterScene("Option", Option);
		Player.RegisterScene("AppliStoreDialog", AppliStoreDialog);
		Player.RegisterScene("Continue", Continue);
		Player.RegisterScene("Failed", Failed);
		Player.RegisterScene("Success", Success);
		Player.RegisterScene("ReviewDialog", ReviewDialog);
	}

	static Sprite[] LanguageSprites(string name) => new[] { "ja", "en", "zh-Hans", "zh-Hant" }.Select(l => Sprite($"{name}_{l}")).ToArray();

	static void Title()
	{
		var canvas = Canvas("TitleCanvas");
		var animator = canvas.Clip("", 2f, "EndTitleAnimation");
		animator.enabled = false;
		canvas.Add<TitleManager>(t => t.canvasAnimator = animator);
		var logo = UI("TitleLogo", canvas.transform, 0, 200, 500, 300).Add<Image>(i => i.sprite = Sprite("title_ja"));
		canvas.Add<ImageLocalizer>().Set("localizeDataArray", new[] { New<ImageLocalizeData>(("image", logo), ("localizeSpriteArray", LanguageSprites("title"))) });
	}

	/// <summary>The ailments under the girl, each named after its class.</summary>
	static void Ailments(Girl girl, GirlAnimation girlAnimation, GameObject camera)
	{
		var t = girl.transform;
		Obj("Darkness", t).Add<Animator>().gameObject.Add<Darkness>(d =>
		{
			d.girlAnimation = girlAnimation;
			d.defaultSnapshot = Prefabs.Snapshot("Default");
			d.darknessSnapshot = Prefabs.Snapshot("Darkness");
		});
		Obj("Confusion", t).Add<Confusion>(c =>
		{
			c.cameraFilter = camera.GetComponent<CameraFilterPack_Distortion_Dream2>();
			c.confusionMixerGroup = new UnityEngine.Audio.AudioMixerGroup { name = "Confusion", audioMixer = Prefabs.Mixer };
			c.defaultSnapshot = Prefabs.Snapshot("Default");
			c.confusionSnapshot = Prefabs.Snapshot("Confusion");
		});
		Obj("Wave", t).Add<Wave>(w =>
		{
			w.cameraFilter = camera.GetComponent<CameraFilterPack_Distortion_Wave_Horizontal>();
			w.defaultSnapshot = Prefabs.Snapshot("Default");
			w.waveSnapshot = Prefabs.Snapshot("Wave");
		});
		var fatEffect = Obj("FatEffect", t);
		fatEffect.Add<ParticleSystemRenderer>();
		var particles = fatEffect.Add<ParticleSystem>();
		Obj("Overweight", t).Add<Overweight>(o =>
		{
			o.effect = particles;
			o.girl = girl;
			o.girlAnimation = girlAnimation;
		});
		var slipEffect = SpriteStudio("SlipEffect", t, ("start", 0.5f), ("wait", 0f), ("end", 0.5f));
		slipEffect.gameObject.SetActive(false);
		Obj("Slip", t).Add<Slip>(s =>
		{
			s.effectAnimation = slipEffect;
			s.girl = girl;
		});
		Obj("BadWithDirections", t).Add<BadWithDirections>(b =>
		{
			b.cameraRotateTo = camera.GetComponent<RotateTo>();
			b.cameraRotateToZ = camera.GetComponent<RotateToZ>();
		});
		Obj("Roughness", t).Add<Roughness>(r => r.girl = girl);
	}

	static readonly (string, float)[] GirlAnimations =
	{
		("stand", 0), ("land", 0.3f), ("climb", 0.3f), ("abide", 0), ("down", 0), ("continu", 1f), ("flip", 1f), ("return", 1f), ("leave", 0.5f),
	};

	static void Stage()
	{
		var camera = Obj("Main Camera", null, 0, 0);
		camera.tag = "MainCamera";
		camera.transform.localPosition = new Vector3(0, 0, -10);
		camera.Add<Camera>();
		var shaker = camera.Add<TransformShaker>();
		camera.Add<RotateTo>();
		camera.Add<RotateToZ>();
		camera.Add<CameraFilterPack_Distortion_Dream2>(f => f.enabled = false);
		camera.Add<CameraFilterPack_Distortion_Wave_Horizontal>(f => f.enabled = false);

		var canvas = Canvas("StageCanvas");
		canvas.Clip("Begin", 1.5f, "LandGirl");
		canvas.Clip("FadeOut", 0.5f, "EndFadeOut");
		var c = canvas.transform;
		var pauseText = Text("PauseText", c).gameObject.Inactive();
		var startLabel = Text("StartButtonText", c, "", 0, -400);

		// The girl, her animations, effects and ailments.
		var girlObject = Obj("Girl", null, 0, -3);
		girlObject.Box(1f, 1.5f);
		girlObject.Add<Rigidbody>();
		var girlAnimation = girlObject.Add<GirlAnimation>(a =>
		{
			a.sunglassesNoneTexture = Texture("girl_tex");
			a.sunglassesTexture = Texture("girl_tex_sunglasses");
			a.climbAnimation = SpriteStudio("Climb", girlObject.transform, GirlAnimations);
			a.climbFatAnimation = SpriteStudio("ClimbFat", girlObject.transform, GirlAnimations);
			a.climbAnimation.TableMaterial = new[] { Material("girl_tex_body"), Material("girl_hair") };
			a.climbFatAnimation.TableMaterial = new[] { Material("girl_tex_fat_body") };
			a.climbFatAnimation.gameObject.SetActive(false);
			a.rollAnimation = SpriteStudio("Roll", girlObject.transform, ("roll", 0f));
			a.rollAnimation.gameObject.SetActive(false);
			a.goalAnimation = SpriteStudio("GoalAnimation", girlObject.transform, ("rest", 1f), ("wait", 0f), ("jump_glad", 0.6f), ("jump_next", 0.6f));
			a.goalAnimation.gameObject.SetActive(false);
		});
		var girl = girlObject.Add<Girl>(g =>
		{
			g.hitEffectAnimator = Obj("HitEffect", girlObject.transform).Inactive().Add<Animator>();
			g.sweatObject = Obj("Sweat", girlObject.transform).Inactive();
			g.deadParticle = Obj("DeadParticle", girlObject.transform).Inactive().transform;
			g.cameraShaker = shaker;
			g.withstandEffect = Obj("WithstandEffect", girlObject.transform).Add<ParticleSystem>();
		});
		Ailments(girl, girlAnimation, camera);

		var sizeText = Text("SizeText", c, "", 250, 500);
		var stageNumberingText = Text("StageNumberingText", c, "", -250, -500);
		var timeRecordText = Text("TimeRecordText", c, "00'00\"000", 0, 500);
		canvas.Add<GameManager>(gm =>
		{
			gm.fadeEventReceiver = canvas.GetComponent<FadeEventReceiver>();
			gm.pauseText = pauseText.GetComponent<Text>();
			gm.sizeText = sizeText;
			gm.stageNumberingText = stageNumberingText;
			gm.timeRecordText = timeRecordText;
			gm.fastestTimeRecordText = Text("FastestTimeRecordText", c, "", 0, 450);
			gm.previousDeadPlaceSlider = Slider("PreviousDeadPlaceSlider", c, -290);
			gm.progressSlider = Slider("ProgressSlider", c, 290);
			gm.progressGorillaSlider = Slider("ProgressGorillaSlider", c, -300);
			gm.canvasAnimator = canvas.GetComponent<Animator>();
			gm.girl = girl;
			gm.deadLine = Obj("DeadLine", null, 0, -5.5f).transform;
			gm.halfLine = Obj("HalfLine").transform;
			gm.previousDeadPlaceLine = Obj("PreviousDeadPlaceLine").transform;
		});
		var gameManager = canvas.GetComponent<GameManager>();
		// The opening's Begin shows the Start button, its End hides it.
		canvas.GetComponent<Animator>().clips.First(clip => clip.trigger == "Begin").shows = new[] { Button("StartButton", c, gameManager.BeginPlay, 0, -400).gameObject.Inactive() };
		canvas.Clip("End", 0);
		canvas.Add<MainCanvas>().Set("headerTransformArray", new RectTransform[0]).Set("footerTransformArray", new RectTransform[0]);
		Localize(canvas, (4001, startLabel), (4013, pauseText.GetComponent<Text>()));

		// The radish: three segments one screen apart, the grounds and the far grounds.
		var radish = Obj("RadishManager");
		var segments = new[] { -20f, -10f, 0f }.Select((y, i) =>
		{
			var segment = Obj("Radish" + i, radish.transform, 0, y).Add<SpriteRenderer>();
			Obj("Sprites", segment.transform).Add<SpriteRenderer>();
			return segment;
		}).ToArray();
		var ground = Obj("Ground", radish.transform, 0, -4.5f);
		var far = Obj("FarGround", radish.transform, 0, -3f);
		radish.Add<RadishManager>(r =>
		{
			r.gorillaIconImage = UI("GorillaIcon", c, -300, -300, 40, 40).Add<Image>(i => i.enabled = false);
			r.radishSpriteRenderers = segments;
			r.groundSpriteRenderers = new[] { ground.Add<SpriteRenderer>() };
			r.groundObjects = new[] { ground.transform };
			r.farGroundObjects = new[] { far.transform };
			r.itemLevelPrefab = Prefabs.ItemLevelPrefab;
			r.sparrowPrefab = Prefabs.SparrowPrefab;
			r.sparrowView = Obj("SparrowView").transform;
		});

		// The background by stage number: day, evening and night in turn, ten stages a round.
		var background = Obj("BackGround", null, 0, 0);
		var sky = Obj("Sky", background.transform).Add<SpriteRenderer>();
		Obj("SkyTile", sky.transform, 0, 10).Add<SpriteRenderer>();
		var mountain = Obj("Mountain", background.transform, 0, -3).Add<SpriteRenderer>();
		background.Add<BackGroundManager>(b =>
		{
			for (int stage = 1; stage <= 100; stage += 10)
			{
				b.backgroundConditions[stage] = TimesOfDay.DayTime;
				b.backgroundConditions[stage + 4] = TimesOfDay.Evening;
				b.backgroundConditions[stage + 7] = TimesOfDay.Night;
			}
			b.sky = sky;
			b.mountain = mountain;
			b.timeRecordText = timeRecordText;
			b.stageNunberingText = stageNumberingText;
		});
	}

	/// <summary>A dialog canvas whose clip of the closing trigger ends in EndFadeOut.</summary>
	static GameObject Dialog(string name, string closeTrigger, params string[] openEvents)
	{
		var canvas = Canvas(name);
		canvas.Clip("", 0.5f, openEvents);
		canvas.Clip(closeTrigger, 0.5f, "EndFadeOut");
		canvas.Add<MainCanvas>().Set("headerTransformArray", new RectTransform[0]).Set("footerTransformArray", new RectTransform[0]);
		return canvas;
	}

	static void Continue()
	{
		var canvas = Dialog("ContinueCanvas", "Close");
		var frame = UI("GaugeFrame", canvas.transform, 0, 0, 400, 40);
		var gauge = UI("Gauge", frame.transform, 0, 0, 0, 0).GetComponent<RectTransform>();
		gauge.anchorMin = Vector2.zero;
		gauge.anchorMax = Vector2.one;
		var manager = canvas.Add<ContinueManager>(m =>
		{
			m.canvasAnimator = canvas.GetComponent<Animator>();
			m.gauge = gauge;
		});
		Localize(canvas, (4005, Text("ContinueText", canvas.transform, "", 0, 200)),
			(4006, Button("WatchMovieButton", canvas.transform, manager.BeginAdMovie, 0, -100).gameObject.Add<Text>()),
			(4007, Button("NoThanksButton", canvas.transform, manager.UnExecutionContinue, 0, -250).gameObject.Add<Text>()));
	}

	static void Failed()
	{
		var canvas = Dialog("FailedCanvas", "FadeOut");
		var c = canvas.transform;
		var animator = canvas.GetComponent<Animator>();
		var skipPanel = UI("SkipPanel", c).Inactive();
		var manager = canvas.Add<FailedManager>(m =>
		{
			m.sceneChanger = canvas.Add<SceneChanger>();
			m.fadeEventReceiver = canvas.GetComponent<FadeEventReceiver>();
			m.canvasCamera = Obj("CanvasCamera").Add<Camera>();
			m.rectangleTransform = UI("Rectangle", c, 0, 0, 300, 250).GetComponent<RectTransform>();
			m.skipButton = Button("SkipButton", c, () => skipPanel.SetActive(true), 0, -300);
		});
		manager.skipButton.onClick.AddListener(manager.OpenSkip);
		var watchSkip = Button("WatchSkipButton", skipPanel.transform, manager.OnSkip, 0, 0);
		var cancelSkip = Button("CancelSkipButton", skipPanel.transform, manager.CloseSkip, 0, -100);
		cancelSkip.onClick.AddListener(() => skipPanel.SetActive(false));
		var retry = Button("RetryButton", c, manager.OnRetry, -150, -450);
		var stageSelect = Button("StageSelectButton", c, manager.OnStageSelect, 150, -450);
		foreach (var b in new[] { retry, stageSelect }) b.onClick.AddListener(() => animator.SetTrigger("FadeOut"));
		var store = Button("DeveloperStoreButton", c, manager.OpenDeveloperStore, 0, -520);
		Localize(canvas, (4018, Text("FailedText", c, "", 0, 300)), (4002, retry.gameObject.Add<Text>()), (4003, stageSelect.gameObject.Add<Text>()),
			(4004, manager.skipButton.gameObject.Add<Text>()), (4020, store.gameObject.Add<Text>()), (4006, watchSkip.gameObject.Add<Text>()), (4007, cancelSkip.gameObject.Add<Text>()));
	}

	static void Success()
	{
		var canvas = Dialog("SuccessCanvas", "Close");
		var c = canvas.transform;
		var prWindow = UI("PRWindow", c, 0, -200, 500, 120);
		var ticker = UI("NativeAdTicker", prWindow.transform, 0, 0, 500, 40);
		var adText = Text("NativeAdText", ticker.transform);
		adText.gameObject.Add<AutoScrollText>();
		var confetti = Obj("Confetti", c).Add<StartOnChildsSetActive>();
		Obj("ConfettiLeft", confetti.transform).Inactive();
		Obj("ConfettiRight", confetti.transform).Inactive();
		var girl = SpriteStudio("SuccessGirl", c, ("rest", 1f), ("jump_glad", 0.6f), ("wait", 0f));
		girl.gameObject.Add<SpriteStudioPlayer>();
		girl.gameObject.Add<Animator>().Clip("", 0.5f, "AnimationPlay:jump_glad");
		var manager = canvas.Add<SuccessManager>(m =>
		{
			m.sceneChanger = canvas.Add<SceneChanger>();
			m.fadeEventReceiver = canvas.GetComponent<FadeEventReceiver>();
			m.timeRecordText = Text("TimeRecordText", c, "", 0, 300);
			m.updateTimeRecord = Text("NewRecord", c, "", 0, 380).gameObject;
			m.prWindow = (RectTransform)prWindow.transform;
			m.canvasAnimator = canvas.GetComponent<Animator>();
			m.nativeAdText = adText;
			m.nativeAdImage = UI("NativeAdImage", prWindow.transform, -200, 0, 80, 80).Inactive().Add<Image>();
		});
		var share = Button("ShareButton", c, manager.OnShare, -150, -450);
		manager.Set("shareButton", share);
		var home = Button("HomeButton", c, manager.ChangeSceneStageSelectOrReview, 150, -450);
		Localize(canvas, (4014, Text("ClearText", c, "", 0, 450)), (4015, manager.updateTimeRecord.GetComponent<Text>()),
			(4016, share.gameObject.Add<Text>()), (4017, home.gameObject.Add<Text>()));
	}

	static void ReviewDialog()
	{
		var canvas = Dialog("ReviewDialogCanvas", "End");
		var animator = canvas.GetComponent<Animator>();
		var manager = canvas.Add<ReviewDialogManager>(m =>
		{
			m.canvasAnimator = animator;
			m.fadeEventReceiver = canvas.GetComponent<FadeEventReceiver>();
		});
		var yes = Button("ReviewYesButton", canvas.transform, () => { manager.Review(true); animator.SetTrigger("End"); }, -150, -200);
		var no = Button("ReviewNoButton", canvas.transform, () => { manager.Review(false); animator.SetTrigger("End"); }, 150, -200);
		var message = Text("ReviewText", canvas.transform, "", 0, 100);
		var english = Text("ReviewEnglishText", canvas.transform, "", 0, 60).gameObject.Inactive();
		canvas.Add<EnglishTextLocalizer>().Set("mainText", message).Set("englishText", english.GetComponent<Text>());
		Localize(canvas, (4011, message), (4006, yes.gameObject.Add<Text>()), (4007, no.gameObject.Add<Text>()));
	}

	static void AppliStoreDialog()
	{
		var canvas = Dialog("AppliStoreDialogCanvas", "End");
		var animator = canvas.GetComponent<Animator>();
		var manager = canvas.Add<AppliStoreDialogManager>(m =>
		{
			m.canvasAnimator = animator;
			m.fadeEventReceiver = canvas.GetComponent<FadeEventReceiver>();
		});
		var yes = Button("StoreYesButton", canvas.transform, () => { manager.OpenAppliStoreOjichu(true); animator.SetTrigger("End"); }, -150, -200);
		var no = Button("StoreNoButton", canvas.transform, () => { manager.OpenAppliStoreOjichu(false); animator.SetTrigger("End"); }, 150, -200);
		var banners = new[] { "ja", "en", "zh-Hans", "zh-Hant" }.Select(l => UI("AppBanner_" + l, canvas.transform, 0, 200, 400, 200)).ToArray();
		foreach (var banner in banners.Skip(1)) banner.SetActive(false);
		canvas.Add<ObjectLocalizer>().Set("localizeDataArray", new[] { New<ObjectLocalizeData>(("objectArray", banners)) });
		Localize(canvas, (4012, Text("StoreText", canvas.transform, "", 0, 50)), (4006, yes.gameObject.Add<Text>()), (4007, no.gameObject.Add<Text>()));
	}

	static void Option()
	{
		var canvas = Dialog("OptionCanvas", "End", "OnPlaySE:se_button");
		canvas.Add<SoundEventReceiver>();
		var c = canvas.transform;
		var animator = canvas.GetComponent<Animator>();
		var languageButton = Button("LanguageButton", c, null, 0, 0);
		var manager = canvas.Add<OptionManager>(m =>
		{
			m.fadeEventReceiver = canvas.GetComponent<FadeEventReceiver>();
			m.versionText = Text("VersionText", c, "", 0, -500);
			m.languageButton = languageButton;
			m.languageButtonText = languageButton.gameObject.Add<Text>();
			m.canvasAnimator = animator;
		});
		manager.soundButtonOn = Button("SoundOnButton", c, null, 0, 200);
		manager.soundButtonOff = Button("SoundOffButton", c, null, 0, 200);
		manager.soundButtonOn.onClick.AddListener(() =>
		{
			manager.EnabledSound(false);
			manager.soundButtonOn.gameObject.SetActive(false);
			manager.soundButtonOff.gameObject.SetActive(true);
		});
		manager.soundButtonOff.onClick.AddListener(() =>
		{
			manager.EnabledSound(true);
			manager.soundButtonOff.gameObject.SetActive(false);
			manager.soundButtonOn.gameObject.SetActive(true);
		});
		var privacy = Button("PrivacyPolicyButton", c, manager.OpenPrivacy, 0, -200);
		var close = Button("CloseButton", c, () => animator.SetTrigger("End"), 0, -350);
		Localize(canvas, (4008, Text("SoundLabel", c, "", -200, 200)), (4009, Text("LanguageLabel", c, "", -200, 0)), (4010, privacy.gameObject.Add<Text>()), (4017, close.gameObject.Add<Text>()));
	}

	/// <summary>Keeps its blend between loads, as a material asset does.</summary>
	static readonly Material SkyMaterial = Material("StageSelectSky");

	static void StageSelect()
	{
		var canvas = Canvas("StageSelectCanvas");
		canvas.Clip("", 0.5f, "EndFadeIn");
		canvas.Clip("FadeOut", 0.5f, "EndFadeOut");
		var c = canvas.transform;
		var sceneChanger = canvas.Add<SceneChanger>();
		var fade = canvas.GetComponent<FadeEventReceiver>();

		var scroll = UI("StageScroll", c, 0, 0, Screen.width, 800);
		var content = UI("Content", scroll.transform, 0, 0, 0, 800).GetComponent<RectTransform>();
		var scrollRect = scroll.Add<ScrollRect>(s => s.content = content);

		var sky = UI("Sky", c);
		UI("SkyImage", sky.transform).Add<Image>(i => i.material = SkyMaterial);
		sky.Add<BackgroundChanger>(b => b.scrollRect = scrollRect);
		var tiles = UI("BackgroundTiles", c);
		// The tile that the replicator copies stands at -640, where it adds only the flipped copy.
		UI("Tile", tiles.transform, -640, 0, 640, 400).Add<Image>();
		tiles.Add<ScrollBackground>(s => { s.scrollRect = scrollRect; s.scale = 0.5f; });
		tiles.Add<BackgroundReplicator>(r => r.replaceFlipY = true);

		// The node that the scroll copies for each stage: the button is the node itself.
		var node = UI("StageNode", content.transform, 0, 0, 150, 600).Inactive();
		node.Add<Image>();
		var button = node.Add<Button>();
		Image part(string name, float y) => UI(name, node.transform, 0, y, 100, 20).Add<Image>();
		node.Add<StageNode>(n =>
		{
			n.sceneChanger = sceneChanger;
			n.fadeEventReceiver = fade;
			n.scrollRect = scrollRect;
			n.radishRoot = part("RadishRoot", -40);
			n.radishBody = part("RadishBody", -20);
			n.radishCenter = part("RadishCenter", 0);
			n.radishHead = part("RadishHead", 20);
			n.radishLeaf = part("RadishLeaf", 40);
			n.radishTop = (RectTransform)UI("RadishTop", node.transform, 0, 20, 100, 40).transform;
			n.button = button;
			n.stageNumberingText = Text("StageNumberingText", node.transform, "", 0, -80);
			n.stageNumberingText.gameObject.Add<AnimateHierarchyOrder>();
			n.clearEffect = UI("ClearEffect", node.transform).Inactive();
			n.perfectClearEffect = UI("PerfectClearEffect", node.transform).Inactive();
		});
		var infiniteScroll = scroll.Add<InfiniteScroll>(s =>
		{
			s.itemPrototype = node;
			s.content = content;
		});

		var trophies = canvas.Add<TrophyManager>(t => t.sheet = UI("TrophySheet", c, 0, 450).Inactive());
		for (int stage = 10; stage <= 100; stage += 10)
			trophies.trophies[stage] = UI("Trophy" + stage, trophies.sheet.transform, stage * 5 - 275, 0).Inactive();

		var settings = Button("SettingsButton", c, null, -200, -500);
		var store = Button("AppliStoreButton", c, null, 200, -500);
		var manager = Obj("StageSelectManager").Add<StageSelectManager>(m =>
		{
			m.ojimonAnimator = UI("Ojimon", c).Add<Animator>();
			m.fadeEventReceiver = fade;
			m.infiniteScroll = infiniteScroll;
			m.scrollRect = scrollRect;
			m.shaker = canvas.Add<TransformShaker>();
			m.canvasOverrap = UI("CanvasOverrap", c, 0, 0, Screen.width, Screen.height).Inactive();
		});
		settings.onClick.AddListener(manager.OpenSettings);
		store.onClick.AddListener(manager.OpenAppliStoreDialog);
		Localize(canvas, (4019, settings.gameObject.Add<Text>()), (4020, store.gameObject.Add<Text>()));
	}
}
