/// <summary>
/// 大根の色とスクロールの状態
/// </summary>
public enum RadishState
{
	White,
	ChangeGreen,
	Green,
	ChangeEnd,
	End,
	NonScrollable,
}
