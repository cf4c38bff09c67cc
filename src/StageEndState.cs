/// <summary>
/// ステージの終わり方 (解析送信用、名前で送る)
/// </summary>
public enum StageEndState
{
	/// <summary>
	/// Values count up from 0 in this order, so inserting a member shifts every later one.
	/// </summary>
	PerfectCleared,
	Cleared,
	Skipped,
	FailedFall,
	FailedContinueFall,
	FailedObstacle,
	FailedGorilla,
	FailedContinueObstacle,
	FailedContinueGorilla,
}
