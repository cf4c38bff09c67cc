/*
 * Edits sound and language settings on the option screen. Sound toggles apply to SoundManager at
 * once but are saved only when the screen fades out. The language choice is held locally until
 * fade-out. If it equals the current language, the option scene simply unloads. Otherwise the
 * choice is saved and applied by fading out and loading StageSelect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class OptionManager : MonoBehaviour
{
    //---------------------------------------------------------------------
    // フィールド(Editor)
    //---------------------------------------------------------------------
    public FadeEventReceiver fadeEventReceiver;
    public Button soundButtonOn;
    public Button soundButtonOff;
    public Text versionText;
    public Button languageButton;
    public Text languageButtonText;
    public Animator canvasAnimator;
    
    bool enabledSound = true;
    LanguageDataType languageType;

    private void Awake()
    {
        versionText.text = Application.version;

        enabledSound = SingletonMonoBehaviour<SoundManager>.Instance.EnabledSound;
        soundButtonOn.gameObject.SetActive(enabledSound);
        soundButtonOff.gameObject.SetActive(!enabledSound);

        // This is assigned before languageType is set at the end of Awake, which works because the
        // callback reads languageType only when the fade-out happens.
        fadeEventReceiver.FadeOutCallback = () =>
        {
            SingletonMonoBehaviour<SoundManager>.Instance.SaveEnabledSound(enabledSound);
            // The comparison is against GetDeviceLanguageDataType, the same value languageType
            // started from, so cycling all the way round counts as no change.
            if (languageType == SingletonMonoBehaviour<LanguageManager>.Instance.GetDeviceLanguageDataType()) // not change language
            {
                SceneManager.UnloadScene("Option");
            }
            else // change language
            {
                DataManager.Save(Const.LanguageDataTypeTag, (int)languageType);
                SingletonMonoBehaviour<FadeManager>.Instance.FadeOut(0.5f, () =>
                {
                    SingletonMonoBehaviour<LanguageManager>.Instance.UpdateLang();
                    SceneManager.LoadSceneAsync("StageSelect");
                });
            }
        };
        
        languageType = SingletonMonoBehaviour<LanguageManager>.Instance.GetDeviceLanguageDataType();
        languageButtonText.text = SingletonMonoBehaviour<LanguageManager>.Instance.ToLanguageName(languageType);
        
        languageButton.onClick.AddListener(() =>
        {
            // Cycles through the languages and wraps to Japanese after the last one; nothing is
            // applied until the screen closes.
            languageType++;
            // Count is an end marker, not a real language: stepping past the last entry yields
            // Count, which is reset to Japanese.
            if (languageType == LanguageDataType.Count)
            {
                languageType = LanguageDataType.Japanese;
            }
            languageButtonText.text = SingletonMonoBehaviour<LanguageManager>.Instance.ToLanguageName(languageType);
        });
    }
    
    void Update ()
    {
        //Escキー(=Android単末戻るボタン)が押された時
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            canvasAnimator.SetTrigger("End");
        }
    }

    /// <summary>
    /// enabledSound mirrors the value so the fade-out callback can persist it.
    /// </summary>
    public void EnabledSound(bool enabled) {
        enabledSound = enabled;
        SingletonMonoBehaviour<SoundManager>.Instance.EnabledSound = enabled;
    }
    
    public void OpenPrivacy()
    {
        Application.OpenURL(Const.ZalraraPrivacyPolicy);
    }
}
