using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 言語マネージャ。現在の言語の文言を読み込んで引く
/// </summary>
public class LanguageManager : SingletonMonoBehaviour<LanguageManager>
{
	/// <summary>
	/// Each language's name in that language, in LanguageDataType order.
	/// </summary>
	private static readonly string[] LanguageNames = { "日本語", "English", "简体中文", "繁體中文" };

	private Dictionary<int, string> words = new Dictionary<int, string>();

	/// <summary>
	/// True for the languages written with Chinese characters: Japanese and both Chinese.
	/// </summary>
	public bool IsChineseCharacters
	{
		get
		{
			LanguageDataType type = GetDeviceLanguageDataType();
			return type == LanguageDataType.Japanese || type == LanguageDataType.ChineseSimplified || type == LanguageDataType.ChineseTraditional;
		}
	}

	new void Awake()
	{
		if (CheckInstance())
			return;

		UpdateLang();
	}

	/// <summary>
	/// Reloads the words of the current language from its sheet in Resources.
	/// </summary>
	public void UpdateLang()
	{
		string sheetName = Const.LanguageSheetNameList[(int)GetDeviceLanguageDataType()].name;
		string text = Resources.Load<TextAsset>(sheetName).text;

		words = new Dictionary<int, string>();
		foreach (LanguageData data in JsonHelper.JsonToArray<LanguageData>(text))
		{
			words[data.id] = data.word;
		}
	}

	/// <summary>
	/// A missing id logs an error and gives an empty string.
	/// </summary>
	public string GetWordUI(int id)
	{
		string word;
		if (words.TryGetValue(id, out word))
		{
			return word;
		}

		Debug.LogError("LanguageManager: no word for id " + id);
		return string.Empty;
	}

	/// <summary>
	/// The language chosen in the options if one was saved, otherwise the device's; any language
	/// other than Japanese and Chinese is English.
	/// </summary>
	public LanguageDataType GetDeviceLanguageDataType()
	{
		int saved = DataManager.LoadOrDefault(Const.LanguageDataTypeTag, -1);
		if (saved >= 0)
		{
			return (LanguageDataType)saved;
		}

		switch (Application.systemLanguage)
		{
			case SystemLanguage.Japanese:
				return LanguageDataType.Japanese;
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
				return LanguageDataType.ChineseSimplified;
			case SystemLanguage.ChineseTraditional:
				return LanguageDataType.ChineseTraditional;
			default:
				return LanguageDataType.English;
		}
	}

	public string ToLanguageName(LanguageDataType type)
	{
		return LanguageNames[(int)type];
	}
}
