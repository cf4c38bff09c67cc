using System.Collections;
using UnityEngine;

/// <summary>
/// localRotationを指定の回転までトゥイーンする
/// </summary>
public class RotateTo : MonoBehaviour
{
	private Coroutine coroutine;

	/// <summary>
	/// Turns from the current local rotation to the given one over duration seconds, stopping
	/// the previous turn.
	/// </summary>
	public void ChangeRotation(Quaternion to, float duration, EasingType easing)
	{
		if (coroutine != null)
			StopCoroutine(coroutine);
		coroutine = StartCoroutine(Rotate(transform.localRotation, to, duration, easing));
	}

	private IEnumerator Rotate(Quaternion from, Quaternion to, float duration, EasingType easing)
	{
		for (float t = 0f; t < 1f;)
		{
			t = Mathf.Min(t + Time.deltaTime / duration, 1f);
			float rate = easing == EasingType.Smooth ? AnimationCurveExtensions.Smooth01.Evaluate(t) : t;
			transform.localRotation = Quaternion.Lerp(from, to, rate);
			yield return null;
		}
		coroutine = null;
	}
}
