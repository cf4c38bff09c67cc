/*
 * Runs a timed continue offer. A gauge shrinks over continueTime seconds, and if time runs out the
 * continue is declined. Watching a rewarded movie to the end grants it instead. Either outcome
 * plays the Close animation and hands off to GameManager one second later through closedAction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ContinueManager : MonoBehaviour {
    //---------------------------------------------------------------------
    // フィールド(Editor)
    //---------------------------------------------------------------------
    public Animator canvasAnimator;
    public RectTransform gauge;
    
    [Header("表示時間")]
    public float continueTime = 3f;

    float continueTimer = 0f;
    float gaugeSize;
    Action closedAction;

    bool finishedPlayingFlag = false;

    void Awake () {
        gaugeSize = gauge.rect.width;
    }

	void Update ()
    {
        // The countdown stops once the timer reaches continueTime, or once BeginAdMovie has pushed
        // it to float.MaxValue, so the timeout fires only once.
        if (continueTimer >= continueTime) return;
        continueTimer += Time.deltaTime;
        // The value passed is -gaugeSize times the elapsed fraction; with continueTime 3 and 1.5 s
        // elapsed it is -0.5 × gaugeSize.
        gauge.offsetMax = gauge.offsetMax.SetX(-gaugeSize * Mathf.InverseLerp(0f, continueTime, continueTimer));

        if (continueTimer < continueTime) return;
        UnExecutionContinue();
    }

    public void BeginAdMovie()
    {
        if (SingletonMonoBehaviour<AdManager>.Instance.isReadyMovieAd() == false)
        {
            return;
        }
        // Freezes the countdown so the timeout cannot decline the continue while the ad plays.
        continueTimer = float.MaxValue;
        
        finishedPlayingFlag = false;
        SingletonMonoBehaviour<AdManager>.Instance.setMovieRewardCallback(gameObject);
        SingletonMonoBehaviour<AdManager>.Instance.playMovieAd();
    }
    private void MovieRewardCallback(AdManager.RAD_MovieStatus state)
    {
        switch (state)
        {
            case AdManager.RAD_MovieStatus.FinishedPlaying:
                finishedPlayingFlag = true;
                break;
            case AdManager.RAD_MovieStatus.AdClose:
                // A continue is granted only if FinishedPlaying arrived before AdClose; closing
                // the ad early declines it.
                if(finishedPlayingFlag){
                    ExecutionContinue();
                }else{
                    UnExecutionContinue();
                }
                break;
            case AdManager.RAD_MovieStatus.FailedPlaying:
                break;
        }

    }

    private void ExecutionContinue()
    {
        
        canvasAnimator.SetTrigger("Close");
        closedAction = SingletonMonoBehaviour<GameManager>.Instance.ExecutionContinue;
        Invoke(nameof(RunClosedAction), 1);
    }

    public void UnExecutionContinue()
    {
        canvasAnimator.SetTrigger("Close");
        // Whichever of the two methods runs last sets closedAction, and that is what
        // RunClosedAction calls.
        closedAction = SingletonMonoBehaviour<GameManager>.Instance.UnExecutionContinue;
        Invoke(nameof(RunClosedAction), 1);
    }

    private void RunClosedAction()
    {
        closedAction();
    }
}
