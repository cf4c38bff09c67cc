/*
 * When the device language is English, moves the main label's text into a separate English label,
 * shows that label and blanks the main one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnglishTextLocalizer : MonoBehaviour
{
	[SerializeField]
	private Text mainText;

	[SerializeField]
	private Text englishText;

	private void Start()
	{
		if (SingletonMonoBehaviour<LanguageManager>.Instance.GetDeviceLanguageDataType() == LanguageDataType.English)
		{
			englishText.gameObject.SetActive(true);
			englishText.text = mainText.text;
			mainText.text = string.Empty;
		}
	}
}
