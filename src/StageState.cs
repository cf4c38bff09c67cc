/// <summary>
/// ステージの状態。値の大小で比べられる (2以上は表示済み、3以上はクリア)
/// </summary>
public enum StageState
{
	/// <summary>未読込 (キャッシュ用)</summary>
	Non = 0,
	NonCleared = 1,
	Skipped = 2,
	Cleared = 3,
}
