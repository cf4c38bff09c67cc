using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UITextのフォントを変える
/// </summary>
[System.Serializable]
public class TextFontLocalizeData
{
	[SerializeField]
	TextLocalizeData[] textLocalizeDataArray;

	[SerializeField]
	Font[] localizeFontArray = new Font[4];

	[SerializeField]
	Text[] textArray = new Text[] {};


	/// <summary>
	/// 言語データから該当言語を表示する
	/// </summary>
	/// <param name="manager">Manager.</param>
	public void Localize(LanguageManager manager)
	{
		// Japanese keeps the fonts set in the scene; any other language indexes localizeFontArray
		// by its enum value, so the array must hold a font at every non-Japanese index.
		LanguageDataType dataType = manager.GetDeviceLanguageDataType();

		if (dataType != LanguageDataType.Japanese) {
			Font localizeFont = localizeFontArray[(int)dataType];

			foreach (TextLocalizeData textLocalizeData in textLocalizeDataArray) {
				foreach (Text text in textLocalizeData.TextArray) {
					text.font = localizeFont;
				}
			}
			foreach (Text text in textArray) {
				text.font = localizeFont;
			}
		}

		// Text contents are localized for every language, including Japanese, after any font swap.
		foreach (TextLocalizeData textLocalizeData in textLocalizeDataArray) {
			textLocalizeData.Localize(manager);
		}
	}
}
