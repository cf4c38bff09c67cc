using UnityEngine;

/// <summary>
/// よく使うAnimationCurve
/// </summary>
public static class AnimationCurveExtensions
{
	/// <summary>
	/// Eases in and out from (0, 0) to (1, 1).
	/// </summary>
	public static readonly AnimationCurve Smooth01 = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
}
