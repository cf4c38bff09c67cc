/*
 * Drives the stage-failed screen and its ads. On load it shows a rectangle ad and offers a skip
 * button only when a movie ad is ready and the stage allows skipping. It shows an interstitial
 * half a second later. Stage-select and retry arm the fade-out callback with the scene change and
 * close the rectangle ad. The skip flow plays a rewarded movie and skips the stage only after a
 * full viewing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FailedManager : MonoBehaviour
{
    //---------------------------------------------------------------------
    // フィールド(Editor)
    //---------------------------------------------------------------------
    public SceneChanger sceneChanger;
    public FadeEventReceiver fadeEventReceiver;
    public Camera canvasCamera;
    public RectTransform rectangleTransform;
    public Button skipButton;

    private bool finishedPlayingFlag;
    void Awake()
    {
        SingletonMonoBehaviour<AdManager>.Instance.showRectangle();
        skipButton.gameObject.SetActive(
            SingletonMonoBehaviour<AdManager>.Instance.isReadyMovieAd()
            && SingletonMonoBehaviour<GameManager>.Instance.StageData.IsSkippable
        );
        StartCoroutine(DelayInterstitialAd());
    }

    private IEnumerator DelayInterstitialAd()
    {
        // WaitForSeconds uses scaled time, so this delay stretches when Time.timeScale is below 1.
        yield return new WaitForSeconds(0.5f);
        SingletonMonoBehaviour<AdManager>.Instance.showInterstitial();
    }
    
    public void OpenDeveloperStore() {
    
        AnalyticsManager.DeveloperStore(SingletonMonoBehaviour<GameManager>.Instance.StageData);
        Application.OpenURL(Const.DeveloperURL);
    }
    
    public void OnStageSelect()
    {
        // This only arms the scene change; it happens when the fade-out callback runs.
        fadeEventReceiver.FadeOutCallback = () =>
        {
            sceneChanger.ImmidiateChangeScene("StageSelect");
        };
        
        SingletonMonoBehaviour<AdManager>.Instance.closeRectangle();
    }
    
    public void OnRetry()
    {
        fadeEventReceiver.FadeOutCallback = () =>
        {
            sceneChanger.ImmidiateChangeScene("Stage");
        };
        
        SingletonMonoBehaviour<AdManager>.Instance.closeRectangle();
    }
    
    /// <summary>
    /// OpenSkip hides the rectangle ad and CloseSkip shows it again.
    /// </summary>
    public void OpenSkip(){
        SingletonMonoBehaviour<AdManager>.Instance.closeRectangle();
    }
    
    public void CloseSkip(){
        SingletonMonoBehaviour<AdManager>.Instance.showRectangle();
    }
    
    public void OnSkip(){
        if (SingletonMonoBehaviour<AdManager>.Instance.isReadyMovieAd() == false)
        {
            return;
        }
        
        // Reset so that a FinishedPlaying from an earlier ad cannot count toward this one.
        finishedPlayingFlag = false;
        SingletonMonoBehaviour<AdManager>.Instance.setMovieRewardCallback(this.gameObject);
        SingletonMonoBehaviour<AdManager>.Instance.playMovieAd();
    }

    private void MovieRewardCallback(AdManager.RAD_MovieStatus state)
    {
        Debug.Log($"move_state_name = {state}\n");
        switch (state)
        {
            case AdManager.RAD_MovieStatus.FinishedPlaying:
                finishedPlayingFlag = true;
                break;
            case AdManager.RAD_MovieStatus.AdClose:
                // StageSkip runs only when FinishedPlaying came before AdClose; an early close or
                // FailedPlaying leaves the screen as it is.
                if(finishedPlayingFlag){
                    SingletonMonoBehaviour<GameManager>.Instance.StageSkip();
                }
                break;
            case AdManager.RAD_MovieStatus.FailedPlaying:
                break;
        }

    }
}
