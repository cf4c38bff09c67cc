/*
 * Applies every serialized font-and-text localization set on Awake, using the shared
 * LanguageManager instance.
 */
using UnityEngine;

public class TextLocalizer : MonoBehaviour
{
	[SerializeField]
	TextFontLocalizeData[] localizeDataArray;


	void Awake()
	{
		LanguageManager manager = LanguageManager.Instance;
		
		foreach (TextFontLocalizeData localizeData in localizeDataArray) {
			localizeData.Localize(manager);
		}
	}
}
