using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 全画面イメージのアルファでフェードイン/アウトする
/// </summary>
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
	public Image fadeImage;

	private Coroutine fadeCoroutine;

	/// <summary>
	/// Fades the image out of sight, then turns its GameObject off and calls back.
	/// </summary>
	public void FadeIn(float seconds, Action callback = null)
	{
		Fade(0f, seconds, () =>
		{
			fadeImage.gameObject.SetActive(false);
			if (callback != null) callback();
		});
	}

	/// <summary>
	/// Turns the image's GameObject on, fades it to opaque, then calls back.
	/// </summary>
	public void FadeOut(float seconds, Action callback)
	{
		fadeImage.gameObject.SetActive(true);
		Fade(1f, seconds, callback);
	}

	/// <summary>
	/// Stops the running fade. Zero seconds or less sets the alpha and calls back at once.
	/// </summary>
	private void Fade(float alpha, float seconds, Action callback)
	{
		if (fadeCoroutine != null)
		{
			StopCoroutine(fadeCoroutine);
			fadeCoroutine = null;
		}

		if (seconds <= 0f)
		{
			SetAlpha(alpha);
			if (callback != null) callback();
			return;
		}

		fadeCoroutine = StartCoroutine(FadeCoroutine(alpha, seconds, callback));
	}

	private IEnumerator FadeCoroutine(float to, float seconds, Action callback)
	{
		float from = fadeImage.color.a;
		for (float t = 0f; t < 1f;)
		{
			t += Time.deltaTime / seconds;
			SetAlpha(Mathf.Lerp(from, to, t));
			yield return null;
		}

		fadeCoroutine = null;
		if (callback != null) callback();
	}

	private void SetAlpha(float alpha)
	{
		Color color = fadeImage.color;
		color.a = alpha;
		fadeImage.color = color;
	}
}
