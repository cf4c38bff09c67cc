/*
 * Runs the stage select screen. LateStart scrolls the list to the last selected stage, fades in,
 * then consumes any pending clear or skip record from LocalCacheManager. After a clear it plays
 * the clear animation and, unless the stage was the last one or the override flag is set, scrolls
 * on and reveals the next node. After a skip it reveals the next node with no delay. canvasOverrap
 * is switched on while these animations play and off when they finish. Update opens a quit dialog
 * on Escape, at most once per second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class StageSelectManager : SingletonMonoBehaviour<StageSelectManager>
{
	#region メンバ変数

	public Animator ojimonAnimator;
	public FadeEventReceiver fadeEventReceiver;
	public InfiniteScroll infiniteScroll;
	public ScrollRect scrollRect;
	public TransformShaker shaker;
	public GameObject canvasOverrap;

	float viewDialogInterval;

	#endregion

	#region メソッド

	new void Awake()
	{
		if (CheckInstance())
			return;
	}

	void Start()
	{
		// バナー再表示
		AdManager.Instance.showBanner();
		StartCoroutine(LateStart());
		ojimonAnimator.gameObject.SetActive(false);
	}

    /// <summary>
    /// おじまん押しちゃったネタがあったので保険で
    /// </summary>
    /// <returns></returns>
    IEnumerator ApperOjimon()
    {
        // Shows the character after 2.5 seconds, then fires its End trigger ten seconds later.
        yield return new WaitForSeconds(2.5f);
        ojimonAnimator.gameObject.SetActive(true);
        yield return new WaitForSeconds(10);
        ojimonAnimator.SetTrigger("End");
    }

    /// <summary>
    /// 開いた時にスクロールを最後に選択したステージに合わせつつ
    /// クリアステージがあったら次のステージ開示
    /// </summary>
    /// <returns></returns>
    IEnumerator LateStart()
	{
        // 最後にプレイしたステージを画面中央に合わせつつ
        var index = LocalCacheManager.Load(Const.SelectStageTag, GameDataManager.FirstViewStageData()).Index;
        // With 11 stages, index 4 gives 0.4 and the next position gives 0.5. If nothing was
        // selected yet, the index comes from FirstViewStageData.
        float horizontalNormalizedPosition = (float)index / (GameDataManager.GameData.StageCount - 1);
        float nextHorizontalNormalizedPosition = (float)(index + 1) / (GameDataManager.GameData.StageCount - 1);
        scrollRect.horizontalNormalizedPosition = horizontalNormalizedPosition;

        // Waits one frame after setting the scroll position before fading in and looking up nodes.
        yield return null;
		FadeManager.Instance.FadeIn(0f);

        // ステージクリアしてた場合
        if (LocalCacheManager.Exists(Const.StageClearIndexTag))
        {
            int clearIndex = LocalCacheManager.Load<int>(Const.StageClearIndexTag);
            // The record is removed at once, so the clear plays only on this visit.
            LocalCacheManager.Remove(Const.StageClearIndexTag);
            // Clamped so that clearing the last stage yields the same index; the check below then
            // skips the reveal.
            int nextNodeIndex = Mathf.Min(clearIndex + 1, GameDataManager.GameData.StageCount - 1);
            var clearNode = infiniteScroll.GetItem(clearIndex).GetComponent<StageNode>();
            // The clear effect stays hidden until PlayAnimationClear turns it back on.
            clearNode.clearEffect.SetActive(false);
            canvasOverrap.SetActive(true);
            // 最終ステージだったら次は出てこない
            if (clearIndex < nextNodeIndex && !LocalCacheManager.Exists(Const.StageClearOverrideFlagTag))
            {
                // Runs when the fade-in completes: the clear animation plays first, then the list
                // scrolls to the next node 2.5 seconds later and reveals it.
                fadeEventReceiver.FadeInCallback = () =>
                {
                    // コールバック前提だけど気にしない
                    clearNode.PlayAnimationClear();

                    // 次のステージノードが出てくるアニメーション再生
					var nextNode = infiniteScroll.GetItem(nextNodeIndex).GetComponent<StageNode>();
                    StartCoroutine(ScrollNextNode(nextNode, 2.5f, 0.5f, nextHorizontalNormalizedPosition));
                };
            }
            else
            {
                // The override flag is consumed here; this branch plays only the clear animation
                // and releases canvasOverrap after two seconds.
                LocalCacheManager.Remove(Const.StageClearOverrideFlagTag);
				// すぐ表示されないように非表示フラグ用意して
                fadeEventReceiver.FadeInCallback = () =>
                {
					StartCoroutine(ClearOverride(clearNode));
                };
            }
        }
        else if (LocalCacheManager.Exists(Const.StageSkipIndexTag))   // スキップした後だったら
        {
            canvasOverrap.SetActive(true);
            // The node after the skipped one is revealed with no delay.
            int nextNodeIndex = LocalCacheManager.Load<int>(Const.StageSkipIndexTag) + 1;
            LocalCacheManager.Remove(Const.StageSkipIndexTag);
            fadeEventReceiver.FadeInCallback = () =>
            {
                // 次のステージノードが出てくるアニメーション再生
                var nextNode = infiniteScroll.GetItem(nextNodeIndex).GetComponent<StageNode>();
                StartCoroutine(ScrollNextNode(nextNode, 0, 0.5f, nextHorizontalNormalizedPosition));
            };
        }
    }

    /// <summary>
    /// バックキーでダイアログを出す
    /// </summary>
    void Update()
    {
        // Escape is ignored while the Option scene is loaded.
        if (SceneManager.GetSceneByName("Option").name == "Option")
            return;

        // おしゃれなやつ
        if (Input.GetKey(KeyCode.Escape) && viewDialogInterval > 1f)
        {
            DialogManager.Instance.SetLabel("OK", "キャンセル", "Close");
            DialogManager.Instance.ShowSelectDialog("大根にしがみつく女子高生", "終了しますか？", result => { if (result) Application.Quit(); });
            // viewDialogInterval counts seconds since the last dialog. Because GetKey is true on
            // every frame the key is held, the dialog reopens at most once per second; the same
            // one-second wait applies after the scene opens.
            viewDialogInterval = 0f;
            return;
        }
        viewDialogInterval += Time.deltaTime;
    }

    /// <summary>
    /// Waits for delay, moves the scroll linearly to the target over duration, then reveals the
    /// node, shakes the screen and releases canvasOverrap one second later.
    /// </summary>
    IEnumerator ScrollNextNode(StageNode stageNode, float delay, float duration, float to)
    {
        yield return new WaitForSeconds(delay);
        var from = scrollRect.horizontalNormalizedPosition;
        for (float t = 0; t < 1;)
        {
            t += Time.smoothDeltaTime / duration;
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(from, to, t);
            yield return null;
        }
        stageNode.PlayAnimationAppear();
        shaker.Shake();
        yield return new WaitForSeconds(1f);
        canvasOverrap.SetActive(false);
    }

	IEnumerator ClearOverride(StageNode clearNode)
	{
		clearNode.PlayAnimationClear();
		yield return new WaitForSeconds(2);
		canvasOverrap.SetActive(false);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// Checks ExistsInstance first so that Instance is accessed only when an AdManager exists.
		if (SingletonMonoBehaviour<AdManager>.ExistsInstance)
		{
			// バナー非表示
			AdManager.Instance.closeBanner();
		}
	}
    #region ボタンイベント

    /// <summary>
    /// シークバーの下にあるボタン
    /// </summary>
    public void OpenSettings()
    {
        // Additive loading keeps this scene underneath the Option scene.
        SceneManager.LoadScene("Option", LoadSceneMode.Additive);
    }

    public void OpenAppliStoreDialog()
    {
        SceneManager.LoadScene("AppliStoreDialog", LoadSceneMode.Additive);
    }

    #endregion

    #endregion
}
