using UnityEngine;

/// <summary>
/// floatの拡張
/// </summary>
public static class FloatExtensions
{
	/// <summary>
	/// Seconds as mm'ss"fff, rounded to the millisecond: 75.5 gives 01'15"500.
	/// </summary>
	public static string ToTimeString(this float seconds)
	{
		int milliseconds = Mathf.RoundToInt(seconds * 1000f);
		return string.Format("{0:00}'{1:00}\"{2:000}", milliseconds / 60000, milliseconds / 1000 % 60, milliseconds % 1000);
	}
}
