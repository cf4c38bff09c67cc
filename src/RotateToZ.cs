using System.Collections;
using UnityEngine;

/// <summary>
/// Z軸回りに今の角度から相対でトゥイーンする
/// </summary>
public class RotateToZ : MonoBehaviour
{
	private Coroutine coroutine;

	/// <summary>
	/// Turns the local Z angle by angle degrees from the current one over duration seconds,
	/// stopping the previous turn.
	/// </summary>
	public void ChangeRotation(float angle, float duration, EasingType easing)
	{
		if (coroutine != null)
			StopCoroutine(coroutine);
		coroutine = StartCoroutine(Rotate(transform.localEulerAngles.z, angle, duration, easing));
	}

	private IEnumerator Rotate(float from, float angle, float duration, EasingType easing)
	{
		for (float t = 0f; t < 1f;)
		{
			t = Mathf.Min(t + Time.deltaTime / duration, 1f);
			float rate = easing == EasingType.Smooth ? AnimationCurveExtensions.Smooth01.Evaluate(t) : t;
			transform.localRotation = Quaternion.Euler(0f, 0f, from + angle * rate);
			yield return null;
		}
		coroutine = null;
	}
}
