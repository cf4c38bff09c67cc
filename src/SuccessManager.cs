/*
 * Runs the stage-complete screen. Awake shows the record marker and the stage label with its time,
 * or a placeholder after a continue, and makes the fade-out load StageSelect. Start shows the
 * native ad window when an ad is loaded and writes the twitterImg texture as a PNG under
 * shareImageFileName. OnShare captures a screenshot and passes it to Share, which sends it with
 * the stage's share text and re-enables the button when the result comes back. The home button
 * opens the review dialog unless reviews are disabled or the stage number is below 10.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// 完了描画
/// </summary>
public class SuccessManager : SingletonMonoBehaviour<SuccessManager>
{
    public SceneChanger sceneChanger;
    public FadeEventReceiver fadeEventReceiver;
    [FormerlySerializedAs("radishHeight")]
    public Text timeRecordText;
    public GameObject updateTimeRecord;

    public RectTransform prWindow;
    public Animator canvasAnimator;

    [SerializeField]
    private Button shareButton;

    public Text nativeAdText;
    public Image nativeAdImage;

    /// <summary>
    /// Set once an ad is shown, so that the ad window reappears after a screenshot.
    /// </summary>
    private bool isEnabledAd = false;

    /// <summary>
    /// シェアする画像名
    /// </summary>
    public string shareImageFileName = "radish.png";

    void Awake()
    {
        // Always shows the stage label; the time is replaced by a placeholder after a continue.
        updateTimeRecord.SetActive(GameManager.Instance.UpdateTimeRecord);

        // 通常クリアの場合はタイムを表示
        if (!GameManager.Instance.IsContinued)
            timeRecordText.text = string.Format("{0} {1}", GameManager.Instance.StageData.StageNumberingH, GameManager.Instance.TimeRecord.ToTimeString());
        else
            timeRecordText.text = string.Format("{0} --'--\"---", GameManager.Instance.StageData.StageNumberingH);

        // フェードアウト時にシーンチェンジ
        fadeEventReceiver.FadeOutCallback = () =>
        {
            sceneChanger.ImmidiateChangeScene("StageSelect");
        };
    }

    void Start()
    {
        if (AdManager.Instance.LoadedNavtiveAd)
        {
            this.prWindow.gameObject.SetActive(true);
            // updatePRWindow clears LoadedNavtiveAd and requests another ad, so Update refreshes
            // only after a new ad has loaded.
            updatePRWindow();
            this.nativeAdImage.gameObject.SetActive(true);
            this.isEnabledAd = true;
        }
        else
        {
            this.prWindow.gameObject.SetActive(false);
        }

        string fileName = string.Format("{0}/{1}", Application.persistentDataPath, shareImageFileName);
        Texture2D thumbnail = Resources.Load<Texture2D>("twitterImg");
        // WriteAllBytes overwrites the file on each visit to this screen.
        File.WriteAllBytes(fileName, thumbnail.EncodeToPNG());
    }

    void Update()
    {
        if (AdManager.Instance.LoadedNavtiveAd &&
            this.nativeAdImage.gameObject.activeSelf)
        {
            updatePRWindow();
        }
    }

    /// <summary>
    /// シェアボタン
    /// </summary>
    public void OnShare()
    {
        shareButton.interactable = false;
        // The first callback hides the ad window, and the second shows it again only if an ad was
        // displayed. Share is passed last.
        ScreenShotManager.Instance.CaptureScreenShot(() =>
        {
            prWindow.gameObject.SetActive(false);
        }, () =>
        {
            //元に戻す
            if (isEnabledAd)
            {
                prWindow.gameObject.SetActive(true);
            }
        }, 
        Share);
    }

    void Share()
    {
		// シェア結果用コールバック
		System.Action<bool> callback = (result) =>
		{
			if (result)
				AnalyticsManager.Share(GameManager.Instance.StageData);
			// The button is re-enabled whether or not the share succeeded; only a successful share
			// is reported to analytics.
			shareButton.interactable = true;
		};

		// ツイート内容
		var tweetString = Const.ShareText(GameManager.Instance.StageData.StageNumbering);

		//スクリーンショットで撮影
		ShareManager.Instance.ShareTwitter(
              tweetString,
              ScreenShotManager.Instance.GetTexture(),
              callback
          );
    }

    public void ShowNativeAd()
    {
    }

    /// <summary>
    /// HOMEボタン
    /// </summary>
    public void ChangeSceneStageSelectOrReview()
    {
        // Either condition skips the review dialog and goes straight to the Close animation.
        if (DataManager.Exists(Const.ReviewDisableTag) ||
            GameManager.Instance.StageData.StageNumbering < 10)
        {
            ChangeSceneStageSelect();
        }
        else
        {
            SceneManager.LoadScene("ReviewDialog", LoadSceneMode.Additive);
        }
    }

    public void ChangeSceneStageSelect()
    {
        // This only triggers the canvas Close animation; the scene load itself is set up in
        // Awake's fade-out callback.
        canvasAnimator.SetTrigger("Close");
    }

    private void updatePRWindow()
    {
        nativeAdText.text = AdManager.NativeAdObject.AdTitle;
        // The sprite spans the whole ad texture, with its pivot at the bottom-left (Vector2.zero).
        nativeAdImage.sprite = Sprite.Create(AdManager.NativeAdObject.AdImage,
            new Rect(0, 0, AdManager.NativeAdObject.AdImage.width, AdManager.NativeAdObject.AdImage.height), Vector2.zero);
        AdManager.NativeAdObject.setClickListener(nativeAdImage.gameObject);
        AdManager.Instance.LoadedNavtiveAd = false;
        AdManager.Instance.restartNativeAd();
    }
}
