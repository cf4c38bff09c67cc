/*
 * Drives one reusable stage entry in the recycling horizontal stage list. UpdateItem decides
 * whether the stage at an index is shown and passes it to Initialize. Initialize sets the radish
 * sprites, rebinds the button, stretches the button to the radish height and rebuilds the stacked
 * center images. Because a node is reused for different indices, each call first removes old
 * button listeners and destroys previously built images. Pressing the button saves the stage,
 * scrolls the list to that stage's position and fades out into the Stage scene. The Play methods
 * let the stage select screen animate a clear or a reveal on the node.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// インフレスクロールに入るステージノード
/// 一度作られたものを使い回すのでイベントのリセット処理を入れてある
/// </summary>
[RequireComponent(typeof(Animator))]
public class StageNode : MonoBehaviour
{
	public SceneChanger sceneChanger;
	public FadeEventReceiver fadeEventReceiver;
	public ScrollRect scrollRect;
	public Image radishRoot;
	public Image radishBody;
	public Image radishHead;
	public Image radishLeaf;
	public Button button;

	// 大根の出力制御に使う
	public RectTransform radishTop;
	public Image radishCenter; 
	public Text stageNumberingText;
	public GameObject clearEffect;
	public GameObject perfectClearEffect;

	StageData stageData;
	Animator animator;
	List<GameObject> centerImages = new List<GameObject>();
	float centerImageDiffY;
	/// <summary>
	/// Read once in Awake; indices at or above this count are built hidden.
	/// </summary>
	int viewedStageCount;

	void Awake()
	{
		animator = GetComponent<Animator>();
		// Vertical step between stacked center images; it also positions radishTop and sizes the
		// button.
		centerImageDiffY = radishTop.transform.localPosition.y - radishCenter.transform.localPosition.y;
		viewedStageCount = GameDataManager.GameData.ViewedStageCount;
	}
    
    /// <summary>
    /// Const.StageClearIndexTagがあった場合に指定のインデックスを非表示にする
    /// </summary>
    /// <param name="index"></param>
    public void UpdateItem(int index)
    {
        bool isShow = index < viewedStageCount;
        // The last viewed stage starts hidden while a clear record is pending without the override
        // flag, or after a skip. PlayAnimationAppear can later show it.
        if (index == viewedStageCount - 1 && ((LocalCacheManager.Exists(Const.StageClearIndexTag) && !LocalCacheManager.Exists(Const.StageClearOverrideFlagTag)) || LocalCacheManager.Exists(Const.StageSkipIndexTag)))
        {
            isShow = false;
        }
        // Index selects both the stage data and, in Initialize, the scroll position.
        Initialize(index, GameDataManager.GameData.stages[index], isShow);
    }

    public void Initialize(int index, StageData stageData, bool isShow)
    {
        this.stageData = stageData;

        float horizontalNormalizedPosition;
        // The first and last indices are pinned to exactly 0 and 1; others divide by StageCount -
        // 1, so index 5 of 11 stages gives 0.5.
        if (index == 0)
            horizontalNormalizedPosition = 0f;
        else if (index == GameDataManager.GameData.StageCount - 1)
            horizontalNormalizedPosition = 1f;
        else
            horizontalNormalizedPosition = (float)index / (GameDataManager.GameData.StageCount - 1);

        // 画像貼り付け
        radishRoot.sprite = stageData.radishSpriteData.stageRadishRoot;
        radishBody.sprite = stageData.radishSpriteData.stageRadishBody;
        radishHead.sprite = stageData.radishSpriteData.stageRadishHead;
        radishLeaf.sprite = stageData.radishSpriteData.stageRadishLeaf;

        // ボタン(リスナ解除もしないとインフレスクロールがリサイクルした分増える)
        button.onClick.RemoveAllListeners();
	    // The lambda captures this call's stageData and position, which is why earlier listeners
	    // must be cleared before adding it.
	    button.onClick.AddListener(() =>
		{
			// セレクト時に必要になるのでstageDataはここで渡す
			LocalCacheManager.Save(Const.SelectStageTag, stageData);
			animator.SetTrigger("Select");
			StartCoroutine(Scroll(horizontalNormalizedPosition, 0.5f));
			fadeEventReceiver.Animator.SetTrigger("FadeOut");
			fadeEventReceiver.FadeOutCallback = () =>
			{
				sceneChanger.ImmidiateChangeScene("Stage");
			};
		});

		// クリック範囲を広げておく
		float buttonHeight = (stageData.StageBlockCount + 5) * centerImageDiffY + radishTop.sizeDelta.y - button.transform.localPosition.y;
        var buttonTransform = button.GetComponent<RectTransform>();
		// buttonHeight spans StageBlockCount + 5 center steps plus radishTop's height, minus the
		// button's own y. For example, 10 blocks, a step of 20, a top of 40 and y of 30 give 15 *
		// 20 + 40 - 30 = 310.
		buttonTransform.sizeDelta = buttonTransform.sizeDelta.SetY(buttonHeight);

		// NonClear is the inverse of isShow; PlayAnimationHide and Appear toggle the same bool.
		animator.SetBool("NonClear", !isShow);
		InitializeRadishImage(stageData, isShow);
	}

	IEnumerator Scroll(float horizontalNormalizedPosition, float duration)
	{
		var from = scrollRect.horizontalNormalizedPosition;
		for (float t = 0; t < 1; )
		{
			t += Time.smoothDeltaTime / duration;
			// Eased with Smooth01, unlike the linear lerps elsewhere on this screen.
			scrollRect.horizontalNormalizedPosition = Mathf.Lerp(from, horizontalNormalizedPosition, AnimationCurveExtensions.Smooth01.Evaluate(t));
			yield return null;
		}
	}

    #region 大根の画像とか数字とかエフェクトの表示処理

    private void InitializeRadishImage(StageData stageData, bool isShow)
    {
        foreach (var radish in centerImages)
        {
            Destroy(radish);
        }
        centerImages.Clear();

        stageNumberingText.gameObject.SetActive(isShow);
		// A hidden node builds no copies and puts radishTop one step up.
		if (isShow)
        {
            // With integer division, Height 31 gives (31 - 25) / 3 + 5 = 7. The loop creates
            // copies 1 to 6 at that many steps up, and radishTop goes at step 7.
            int centerRadish = (stageData.Height - 25) / 3 + 5;
            for (int i = 1; i < centerRadish; i++)
            {
                var instance = Instantiate(radishCenter);
                instance.transform.SetParentKeepState(radishCenter.transform.parent);
                instance.transform.localPosition = new Vector3(radishCenter.transform.localPosition.x, i * centerImageDiffY, 0);
                centerImages.Add(instance.gameObject);
            }
			radishTop.transform.SetLocalPositionY(centerRadish * centerImageDiffY);
			stageNumberingText.GetComponent<AnimateHierarchyOrder>().UpdateOrder(100000);
            clearEffect.SetActive(stageData.IsCleared);
            perfectClearEffect.SetActive(stageData.IsCleared);
			stageNumberingText.text = stageData.StageNumberingV;
		}
		else
        {
            // 高さ分のものは作るが非表示
            radishTop.transform.SetLocalPositionY(1 * centerImageDiffY);
       		clearEffect.SetActive(false);
            perfectClearEffect.SetActive(false);
        }

		// The button is clickable only when the node is shown.
		button.interactable = isShow;	// 遅延時
	}
	
	#endregion

	#region アニメーション呼び出し

	public void PlayAnimationClear()
    {
        clearEffect.SetActive(true);
        perfectClearEffect.SetActive(true);
		animator.SetTrigger("Clear");
	}

	public void PlayAnimationHide()
    {
		animator.SetBool("NonClear", true);
	}

	public void PlayAnimationAppear()
    {
        // Rebuilds the images as shown before firing Appear, so the tower exists when the
        // animation runs.
        InitializeRadishImage(stageData, true);
		animator.SetTrigger("Appear");
        SoundManager.Instance.PlaySE("Sounds/SE/se_stageAppear");
		StartCoroutine(Appear());
	}

	IEnumerator Appear()
	{
		// NonClear is cleared one frame after the Appear trigger is set.
		yield return null;
		animator.SetBool("NonClear", false);
	}

	#endregion
}
