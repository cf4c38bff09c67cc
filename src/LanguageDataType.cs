/// <summary>
/// 言語。並びは Const.LanguageSheetNameList と同じ
/// </summary>
public enum LanguageDataType
{
	Japanese,
	English,
	ChineseSimplified,
	ChineseTraditional,
	Count,
}
