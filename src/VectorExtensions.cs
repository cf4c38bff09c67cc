using UnityEngine;

/// <summary>
/// Vector2/Vector3の拡張。値を変えたコピーを返す
/// </summary>
public static class VectorExtensions
{
	public static Vector2 AddX(this Vector2 v, float x) { v.x += x; return v; }
	public static Vector2 AddY(this Vector2 v, float y) { v.y += y; return v; }
	public static Vector3 AddX(this Vector3 v, float x) { v.x += x; return v; }
	public static Vector3 AddY(this Vector3 v, float y) { v.y += y; return v; }

	public static Vector2 SetX(this Vector2 v, float x) { v.x = x; return v; }
	public static Vector2 SetY(this Vector2 v, float y) { v.y = y; return v; }
	public static Vector3 SetX(this Vector3 v, float x) { v.x = x; return v; }
	public static Vector3 SetY(this Vector3 v, float y) { v.y = y; return v; }

	public static Vector2 ToVector2(this Vector3 v)
	{
		return new Vector2(v.x, v.y);
	}

	/// <summary>
	/// The squared length (no square root), so compare it with a squared distance.
	/// </summary>
	public static float MagnitudeNotSqrt(this Vector2 v)
	{
		return v.x * v.x + v.y * v.y;
	}

	/// <summary>
	/// Signed angle in degrees from to to from, counter-clockwise positive (-180 to 180).
	/// </summary>
	public static float TargetAngle(this Vector2 from, Vector2 to)
	{
		return Mathf.Atan2(to.x * from.y - to.y * from.x, Vector2.Dot(to, from)) * Mathf.Rad2Deg;
	}
}
