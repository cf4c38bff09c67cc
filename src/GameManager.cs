/*
 * Runs one play of a stage as a state machine. Start loads the selected stage data, works out the
 * goal height and sets up the UI, and ChangeGameState swaps the delegates that Update and
 * LateUpdate call each frame. Play moves from Opening into Main, where clicks make the girl climb
 * and the goal and dead lines are checked. It ends either in GoalEnding and GoalResult or on a
 * failure path that may pass through Continue. Results, skips and failures are written back
 * through StageData and LocalCacheManager, and the Success, Failed and Continue scenes are loaded
 * additively on top of this one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;

/// <summary>
/// Only Main, GoalEnding, DestroyTitle and Pause get their own handlers in ChangeGameState; every
/// other state gets empty update and late-update handlers.
/// </summary>
public enum GameState
{
	Opening,
	Main,
	GoalEnding,
	Continue,
	DestroyTitle,
	Pause,

	FailedEnding,
	FailedResult,

	GoalResult,

	ChangeScene,
}


/// <summary>
/// メインゲームのゲームマネージャ
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager>
{
	#region // Upperに表示する時のフォーマット文言ID
	static readonly int FastestTimeRecordTextFormatId = 1001;
	#endregion

	#region プロパティ
	public FadeEventReceiver fadeEventReceiver;

	public Text pauseText;

	/// <summary>
	/// ステージ番号表示（右上）
	/// </summary>
	public Text sizeText;

	/// <summary>
	/// 左下に表示するステージ番号
	/// </summary>
	public Text stageNumberingText;

	/// <summary>
	/// 時間表示Text
	/// </summary>
	[FormerlySerializedAs("climbText")]
	public Text timeRecordText;

	/// <summary>
	/// 一番上に表示する最速タイム記録
	/// </summary>
	public Text fastestTimeRecordText;

	/// <summary>
	/// 前回の落下位置のスライダー
	/// </summary>
	public Slider previousDeadPlaceSlider;

	/// <summary>
	/// 人参のとこのスライダー。
	/// </summary>
	public Slider progressSlider;

	/// <summary>
	/// 左にある。ゴリラ情報UI
	/// </summary>
	public Slider progressGorillaSlider;

	public Animator canvasAnimator;

	public Girl girl;

	/// <summary>
	/// デッドラインTransform
	/// </summary>
	public Transform deadLine;

	public Transform halfLine;

	/// <summary>
	/// 前回の落下位置ライン
	/// </summary>
	public Transform previousDeadPlaceLine;

	/// <summary>
	/// デッドラインY位置
	/// </summary>
	float deadLinePosition;

	/// <summary>
	/// ステージゴールしたときのブロック数に応じた高さ
	/// </summary>
	float goalHeight;

	/// <summary>
	/// 最高到達高さ
	/// </summary>
	float maxClimbHeight;


	/// <summary>
	/// ステージデータ
	/// </summary>
	StageData stageData;
	public StageData StageData {
		get {
			return stageData;
		}
	}

	/// <summary>
	/// 動画コンティニューしたか
	/// </summary>
	bool isContinued;
	public bool IsContinued {
		get {
			return isContinued;
		}
	}

	/// <summary>
	/// ゲームステート
	/// </summary>
	GameState gameState;
	public GameState GameState {
		get {
			return gameState;

		}
	}

	/// <summary>
	/// 高さレート
	/// </summary>
	float HeightLerp {
		get {
			// Progress from start to goal, clamped to 0..1 by InverseLerp; e.g. goalHeight 100 and
			// ClimbHeight 35 give 0.35, the lowest value IsContinuePossible accepts.
			return Mathf.InverseLerp(0f, goalHeight, girl.ClimbHeight);
		}
	}

	/// <summary>
	/// コンティニュー確率レート
	/// </summary>
	float continueRate {
		get {
			// Compares squared heights, so the rate climbs faster near the goal; e.g. goalHeight
			// 90 and ClimbHeight 55 give (3600 - 900) / (8100 - 900) = 0.375.
			var rate = Mathf.InverseLerp(Mathf.Pow(goalHeight / 3f, 2f), Mathf.Pow(goalHeight, 2f), Mathf.Pow(girl.ClimbHeight + 5f, 2f));
			// Subtracts a penalty of 0.1 for each failure short of four, so 1 failure turns 0.375
			// into 0.075; from four failures on there is no penalty, and the result can go
			// negative.
			rate -= Mathf.Max(0f, 0.1f * (4 - this.StageData.FailedCount));
			return rate;
		}
	}

	/// <summary>
	/// ゴリラ高さレート
	/// </summary>
	float GorillaHeightLerp {
		get {
			// Gives the gorilla's climb height (the girl's climb height minus the vertical gap
			// between them) as a fraction of goalHeight, with no clamping.
			return (girl.ClimbHeight - (girl.transform.position.y - RadishManager.Instance.GorillaPositionY)) / goalHeight;
		}
	}


	/// <summary>
	/// アップデート関数
	/// </summary>
	System.Action updateFunc = () => { };

	/// <summary>
	/// レイトアプデート関数
	/// </summary>
	System.Action lateUpdateFunc = () => { };

	/// <summary>他のシーンで見れるように</summary>
	float timeRecord;
	public float TimeRecord {
		get {
			return timeRecord;
		}
	}

	/// <summary>記録を新たに更新したか？ </summary>
	bool updateTimeRecord;
	public bool UpdateTimeRecord {
		get {
			return updateTimeRecord;
		}
	}

	/// <summary>コンティニュー時のゴリラ状態</summary>
	bool openedContinueWithGorilla;
	#endregion ////////////////


	#region イベント系
	/// <summary>
	/// 不要なインスタンスを破棄する
	/// </summary>
	void Awake()
	{
		if (CheckInstance()) {
			return;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// Adbrix送信
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("GameStart");

		// 選択したステージデータ取得
		if (LocalCacheManager.Exists(Const.SelectStageTag)) {
			// A missing selection falls back to the next stage to view and is saved, so later
			// loads of this scene find it.
			stageData = LocalCacheManager.Load<StageData>(Const.SelectStageTag);
		}
		else {
			// なければ次に進むステージを読み込む
			stageData = GameDataManager.FirstViewStageData();
			LocalCacheManager.Save(Const.SelectStageTag, stageData);
		}

		// ステージセレクトに戻るFadeOutCallback設定
		fadeEventReceiver.FadeOutCallback = () => {
			SceneManager.LoadScene("StageSelect");
		};

		// 最速タイム記録があれば表示する
		fastestTimeRecordText.enabled = stageData.ExistsFastestTimeRecord;
		fastestTimeRecordText.text = string.Format(SingletonMonoBehaviour<LanguageManager>.Instance.GetWordUI(FastestTimeRecordTextFormatId), stageData.FastestTimeRecord.ToTimeString());
		if (stageData.radishSpriteData.radishType == RadishType.Black) { fastestTimeRecordText.color = Color.white; }

		// ステージ番号を表示する。
		sizeText.text = stageData.StageNumberingV;
		stageNumberingText.text = stageData.StageNumberingV;

		// 前回の自分の記録があったら表示する。
		var previousDeadPlaceLerp = stageData.PreviousDeadPlaceLerp;
		// A value of 0 or less means there was no earlier fall, so the slider is hidden;
		// UpdateLines still positions the marker line.
		if (previousDeadPlaceLerp > 0f) {
			previousDeadPlaceSlider.value = previousDeadPlaceLerp;
		}
		else {
			previousDeadPlaceSlider.gameObject.SetActive(false);
		}

		// 初期設定部分。ステージブロック数からステージゴール高さと、デッドラインの高さを決める。
		goalHeight = stageData.StageBlockCount * Camera.main.orthographicSize * 2f + Camera.main.orthographicSize - girl.transform.position.y;
		deadLinePosition = deadLine.position.y;

		// ビュータイトル記録されてたらゴリラ読み込みと開始
		if (LocalCacheManager.Exists("ViewedTitle")) {
			StartCoroutine(this.LoadGorilla());
			SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0.5f, PlayOpening);
		}
		else {
			// タイトル未表示なら、タイトル記録してFadeIn
			SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0f);
			LocalCacheManager.Save("ViewedTitle", true);
		}

		// Places the lines before the first frame, because LateUpdateMain only runs once the state
		// is Main.
		UpdateLines();

		// 人参を出す
		SingletonMonoBehaviour<RadishManager>.Instance.Initialize(stageData);
	}

	/// <summary>
	/// アップデート
	/// </summary>
	void Update()
	{
		updateFunc();

		// Runs in every state: once the gorilla's climb height is within 7 units of goalHeight, it
		// is stopped.
		if (goalHeight - 7f <= girl.ClimbHeight - (girl.transform.position.y - RadishManager.Instance.GorillaPositionY)) {
			SingletonMonoBehaviour<RadishManager>.Instance.StopGorilla();
		}

		// GetKey is true on every frame the key is held. Repeats are harmless here because both
		// branches leave their state on the first frame.
		if (Input.GetKey(KeyCode.Escape)) {
			if (gameState == GameState.Opening) {
				canvasAnimator.SetTrigger("FadeOut");
				ChangeScene();
			}
			else if (gameState == GameState.Main) {
				OnApplicationPause(true);
			}
		}
	}

	void LateUpdate()
	{		
		lateUpdateFunc();
	}
	#endregion ////////////////




	#region ゲームの進行系
	/// <summary>
	/// タイトル⇒オープニングに切り替わる時に使う
	/// </summary>
	public void EndTitleAnimation()
	{
		// The DestroyTitle handler runs on the next Update and calls PlayOpening, which switches
		// to Opening and so replaces that handler after one run.
		ChangeGameState(GameState.DestroyTitle);
		StartCoroutine(this.LoadGorilla());
	}

	/// <summary>
	/// ゴリラ読み込み
	/// </summary>
	/// <returns>The gorilla.</returns>
	IEnumerator LoadGorilla()
	{
		// GameMainシーンのロード待機
		yield return null;
		SingletonMonoBehaviour<RadishManager>.Instance.LoadGorilla();
		SingletonMonoBehaviour<RadishManager>.Instance.Scroll(0f);
	}

	/// <summary>
	/// 開始アニメ初め
	/// </summary>
	void PlayOpening()
	{
		ChangeGameState(GameState.Opening);
		canvasAnimator.SetTrigger("Begin");
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("Sounds/BGM/bgm_stage");
	}

	/// <summary>
	/// アニメーションで呼び出し:開始アニメ１
	/// </summary>
	IEnumerator LandGirl()
	{
		// レディーアニメーションが始まるのを待つのと座標更新待機
		yield return null;
		girl.GirlAnimation.LandAnimation();
	}

	/// <summary>
	/// ゲームステート変化
	/// </summary>
	/// <param name="nextGameState">Next game state.</param>
	void ChangeGameState(GameState nextGameState)
	{
		gameState = nextGameState;

		switch (nextGameState) {
			case GameState.Main:
				// GoalEnding and Pause only replace updateFunc, so lateUpdateFunc keeps what was
				// set before. Entered from Main, that is LateUpdateMain, and the lines keep
				// updating.
				this.updateFunc = this.UpdateMain;
				this.lateUpdateFunc = this.LateUpdateMain;
				break;

			case GameState.GoalEnding:
				updateFunc = this.UpdateGoalEnding;
				break;

			case GameState.DestroyTitle:
				this.updateFunc = () => {
					SceneManager.UnloadScene("Title");
					this.PlayOpening();
				};
				break;

			case GameState.Pause:
				updateFunc = UpdatePause;
				break;

			default:
				this.updateFunc = () => { };
				this.lateUpdateFunc = () => { };
				break;
		}
	}

	/// <summary>
	/// メインスタート
	/// </summary>
	public void BeginPlay()
	{
		// Ignored outside Opening, so only the first call starts play.
		if (gameState != GameState.Opening) {
			return;
		}
		AnalyticsManager.StageBegin(stageData);

		// プレイ回数加算
		GameDataManager.AddPlayCount();

		ChangeGameState(GameState.Main);
		canvasAnimator.SetTrigger("End");
	}

	/// <summary>
	/// メインアプデート
	/// </summary>
	void UpdateMain()
	{
		// クリック判定
		bool click = false;
		// Any of mouse buttons 0 to 4 pressed this frame counts; presses over UI objects are
		// filtered out below.
		for(int i=0; i<5; i++){
			if(Input.GetMouseButtonDown(i)){
				click = true;
				break;
			}
		}
		// if clicked and not cursor over top objects
		if (click && !EventSystem.current.IsPointerOverGameObject()) {
			girl.Climb();
		}

		// ゴール・デッドラインのチェック
		if (girl.transform.position.y >= RadishManager.Instance.GoalLinePositionY) {
			Goal();
		}
		else if (girl.transform.position.y <= deadLinePosition) {
			FailedFall();
		}

		// ゴリラの高さの算出 UI表示
		progressGorillaSlider.value = GorillaHeightLerp;

		// 高さの算出
		float heightLerp = HeightLerp;
		progressSlider.value = heightLerp;
		// Keeps the best height reached in the stage's own units, as fraction × stageData.Height.
		this.maxClimbHeight = Mathf.Max(maxClimbHeight, heightLerp * stageData.Height);

		// コンティニュー時はタイム記録を進めない
		if (!this.isContinued) {
			timeRecord += Time.deltaTime;
			timeRecordText.text = timeRecord.ToTimeString();
		}
	}

	void LateUpdateMain()
	{
		UpdateLines();
	}

	/// <summary>線描画</summary>
	void UpdateLines()
	{
		// Converts climb heights to world y. With ClimbHeight 20 at girl y 2, the offset is 18,
		// and goalHeight 100 puts the half line at y 32.
		float gradeLineOffsetY = girl.ClimbHeight - girl.transform.position.y;
		halfLine.SetPositionY(goalHeight * 0.5f - gradeLineOffsetY);
		previousDeadPlaceLine.SetPositionY(goalHeight * stageData.PreviousDeadPlaceLerp - gradeLineOffsetY);
	}

	/// <summary>
	/// 一時停止アプデ
	/// </summary>
	void UpdatePause()
	{
		// Update still runs while timeScale is 0, so this click check works during pause; only the
		// left button resumes, and it restores the time scale that OnApplicationPause zeroed.
		if (Input.GetMouseButtonDown(0)) {
			pauseText.gameObject.SetActive(false);
			ChangeGameState(GameState.Main);
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// ゴール時アプデ
	/// </summary>
	void UpdateGoalEnding()
	{
		// Scrolling is scaled by deltaTime, so its speed does not depend on frame rate.
		SingletonMonoBehaviour<RadishManager>.Instance.Scroll(Time.deltaTime * 10f);
	}

	/// <summary>
	/// ゴール
	/// </summary>
	public void Goal()
	{
		// 解析用送信
		if (this.isContinued) {
			AnalyticsManager.StageEnd(stageData, StageEndState.Cleared);
		}
		else {
			AnalyticsManager.StageEnd(stageData, StageEndState.PerfectCleared);
		}

		// Also tells whether this run set a new record, which is exposed through UpdateTimeRecord
		// for other scenes.
		updateTimeRecord=stageData.UpdateTimeRecord(isContinued, this.timeRecord);

		// 達成率系書き込み
		switch (stageData.StageState) {
			case StageState.NonCleared:
				LocalCacheManager.Save(Const.StageClearIndexTag, stageData.Index);
				stageData.StageClear(this.isContinued);
				break;
			case StageState.Skipped:
				LocalCacheManager.Save(Const.StageClearIndexTag, stageData.Index);
				LocalCacheManager.Save(Const.StageClearOverrideFlagTag, true);
				stageData.StageClear(this.isContinued);
				break;
			case StageState.Cleared:
				if (!isContinued) {
					LocalCacheManager.Save(Const.StageClearIndexTag, stageData.Index);
					LocalCacheManager.Save(Const.StageClearOverrideFlagTag, true);
					stageData.StageClear(this.isContinued);
				}
				break;
		}

		ChangeGameState(GameState.GoalEnding);
		// The girl calls AddSceneSuccess when her goal animation ends, which loads the Success
		// scene and moves to GoalResult.
		girl.Goal(AddSceneSuccess);
		canvasAnimator.SetTrigger("Hide");
	}

	/// <summary>
	/// ステージスキップ(広告再生の後何か処理を必ずさせるので)
	/// </summary>
	public void StageSkip()
	{
		AnalyticsManager.StageEnd(stageData, StageEndState.Skipped);
		stageData.StageSkip();

		LocalCacheManager.Save(Const.StageSkipIndexTag, stageData.Index);

		SceneManager.LoadScene("StageSelect");
	}

	/// <summary>
	/// 落下!!
	/// </summary>
	void FailedFall()
	{
		// UpdateMain keeps testing the dead line every frame, so this guard stops a fall from
		// being reported twice.
		if (girl.GirlState == GirlState.Dead) {
			return;
		}

		// 解析用送信
		if (isContinued) {
			AnalyticsManager.StageEnd(stageData, StageEndState.FailedContinueFall);
		}
		else {
			AnalyticsManager.StageEnd(stageData, StageEndState.FailedFall);
		}

		// 落下表現して
		girl.FallFailed();
		// 失敗シーンを読み込む
		AddSceneFailed();
		// 少女の死亡判定
		GirlDead();
	}

	/// <summary>
	/// ゴリラ又はオブスタークル
	/// </summary>
	public void FailedObstacle(bool isGorilla)
	{
		// 解析用送信
		if (isGorilla) {
			if (isContinued) {
				AnalyticsManager.StageEnd(stageData, StageEndState.FailedContinueGorilla);
			}
			else {
				AnalyticsManager.StageEnd(stageData, StageEndState.FailedGorilla);
			}
		}
		else {
			if (isContinued) {
				AnalyticsManager.StageEnd(stageData, StageEndState.FailedContinueObstacle);
			}
			else {
				AnalyticsManager.StageEnd(stageData, StageEndState.FailedObstacle);
			}
		}
		// 失敗シーンを読み込む
		AddSceneFailed();
	}

	/// <summary>
	/// 本人死亡
	/// </summary>
	public void GirlDead()
	{
		// FailedFall calls AddSceneFailed first, so this overrides FailedResult and the state ends
		// as FailedEnding.
		ChangeGameState(GameState.FailedEnding);
		// The stored fraction sets next time's previous-fall marker, and the failure count feeds
		// continueRate's penalty.
		stageData.SavePreviousDeadPlaceLerp(this.HeightLerp);
		stageData.AddFailedCount();
		canvasAnimator.SetTrigger("Hide");
	}

	public bool IsContinuePossible()
	{
		if(Debug.isDebugBuild){
			Debug.Log(continueRate);
		}
		
		// A continue needs all of: none used yet, a video ad ready, at least 35% progress, and a
		// random roll below continueRate + 0.25; e.g. a rate of 0.075 gives a 32.5% chance.
		return !this.isContinued && SingletonMonoBehaviour<AdManager>.Instance.isReadyMovieAd() && this.HeightLerp >= 0.35f && Random.value < continueRate + 0.25f;
	}

	/// <summary>
	/// コンティニューを開く
	/// </summary>
	public void OpenContinue(bool isGorilla)
	{
		// Setting this before the scene loads freezes the time record in UpdateMain, makes a later
		// goal count as Cleared, and blocks any second continue.
		isContinued = true;
		openedContinueWithGorilla = isGorilla;

		ChangeGameState(GameState.Continue);

		SingletonMonoBehaviour<RadishManager>.Instance.StopGorilla();

		SceneManager.LoadScene("Continue", LoadSceneMode.Additive);
	}

	/// <summary>
	/// コンティニュー実行
	/// </summary>
	public void ExecutionContinue()
	{
		// コンティニューシーン破棄
		SceneManager.UnloadScene("Continue");

		// タイム記録表示を初期化
		this.timeRecordText.text = "--'--\"---";

		// Clears obstacles within 2 units of the girl and drops the gorilla at her position; Main
		// resumes only when the girl's continue callback fires.
		SingletonMonoBehaviour<RadishManager>.Instance.DestroyObstacles(girl.transform.position, 2f);
		SingletonMonoBehaviour<RadishManager>.Instance.FallGorilla(girl.transform.position);

		girl.Continue(() => {
			ChangeGameState(GameState.Main);
		});
	}

	/// <summary>
	/// コンティニュー中止
	/// </summary>
	public void UnExecutionContinue()
	{
		// Restarts the gorilla that OpenContinue stopped.
		SingletonMonoBehaviour<RadishManager>.Instance.BeginGorilla();

		// コンティニューシーン破棄
		SceneManager.UnloadScene("Continue");

		// 広告見た後なので、ゴリラか障害物かは保存しておく必要がある
		girl.ObstacleDead(openedContinueWithGorilla);
	}

	/// <summary>
	/// 失敗時シーン追加
	/// </summary>
	void AddSceneFailed()
	{
		SceneManager.LoadScene("Failed", LoadSceneMode.Additive);
		ChangeGameState(GameState.FailedResult);
	}

	/// <summary>
	/// 成功時シーン追加
	/// </summary>
	void AddSceneSuccess()
	{
		SceneManager.LoadScene("Success", LoadSceneMode.Additive);
		ChangeGameState(GameState.GoalResult);
	}

	/// <summary>
	/// シーン遷移
	/// </summary>
	public void ChangeScene()
	{
		// Only switches to a state with empty handlers, which halts all per-frame game logic.
		ChangeGameState(GameState.ChangeScene);
	}
	#endregion ////////////////


	#region イベント通知
	void OnApplicationPause(bool pauseStatus)
	{
		// Unity calls this when the app loses focus, and Escape calls it too. Only Main pauses,
		// and resuming the app does nothing, so the player must tap to continue via UpdatePause.
		if (pauseStatus && gameState == GameState.Main) {
			pauseText.gameObject.SetActive(true);
			Time.timeScale = 0f;
			ChangeGameState(GameState.Pause);
		}
	}
	#endregion ////////////////
}
