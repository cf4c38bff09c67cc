/*
 * Shows a store prompt in its own scene. Either choice records the answer in analytics, only
 * acceptance opens the store link, and the scene unloads itself once the fade-out callback fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AppliStoreDialogManager : MonoBehaviour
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
            SceneManager.UnloadScene("AppliStoreDialog");
        };
    }

    public void OpenAppliStoreOjichu(bool transition)
    {
        AnalyticsManager.AppliStore("Ojichu", transition);

        // Declining still logs analytics but opens nothing. Pressing Escape takes this path before
        // the End animation starts.
        if (transition == false) return;
        Application.OpenURL(Const.StoreOjichuURL);
    }

	void Update ()
    {
        //Escキー(=Android単末戻るボタン)が押された時
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OpenAppliStoreOjichu(false);

            canvasAnimator.SetTrigger("End");
        }
	}
}
