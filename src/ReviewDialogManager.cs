/*
 * Asks for an app review in its own scene. Any answer records analytics and saves the current
 * version. When the fade-out finishes, the scene unloads and SuccessManager moves on to stage
 * select.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ReviewDialogManager : MonoBehaviour
{
    //---------------------------------------------------------------------
    // フィールド(Editor)
    //---------------------------------------------------------------------
    public Animator canvasAnimator;
    public FadeEventReceiver fadeEventReceiver;
    
	private void Awake()
    {
        fadeEventReceiver.FadeOutCallback = () =>
        {
            SceneManager.UnloadScene("ReviewDialog");
            SingletonMonoBehaviour<SuccessManager>.Instance.ChangeSceneStageSelect();
        };
    }
    public void Review(bool enabled)
    {
        AnalyticsManager.Review(SingletonMonoBehaviour<GameManager>.Instance.StageData, enabled);
        
        // Saved for both answers, so a decline also marks this version.
        DataManager.Save(Const.ReviewDisableTag, Application.version);

        if (enabled == false) return;
        Application.OpenURL(Const.ReviewURL);
    }

	void Update ()
    {
        //Escキー(=Android単末戻るボタン)が押された時
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape counts as a decline.
            Review(false);

            canvasAnimator.SetTrigger("End");
        }
	}
}
