/// <summary>
/// 女子高生の状態
/// </summary>
public enum GirlState
{
	/// <summary>
	/// Numbered from 0 in this order; inserting a member renumbers later ones.
	/// </summary>
	Stand,
	Climb,
	Fall,
	Withstand,
	FatigueWithstand,
	Dead,
	Goal,
	GoalGround,
	Continue,
	ReStart,
}
