/// <summary>
/// ステージ背景の時間帯。名前がResources/StageBackground下のフォルダ名になる
/// </summary>
public enum TimesOfDay
{
	DayTime,
	Evening,
	Night,
}
