/*
 * Loads the Stage scene additively beneath the title. The canvas animator runs only after the
 * splash screen has finished, and EndTitleAnimation passes the end of the animation to
 * GameManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    public Animator canvasAnimator;

    void Awake()
    {
        SceneManager.LoadScene("Stage", LoadSceneMode.Additive);
        canvasAnimator.SetBool("IsAndroid", true);
    }

    IEnumerator Start()
    {
        yield return new WaitWhile(() => Application.isShowingSplashScreen);
        canvasAnimator.enabled = true;
    }

    public void EndTitleAnimation()
    {
        GameManager.Instance.EndTitleAnimation();
    }
}
