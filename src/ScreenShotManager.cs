using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 画面のスクリーンショットを撮ってテクスチャで持つ
/// </summary>
public class ScreenShotManager : SingletonMonoBehaviour<ScreenShotManager>
{
	private Texture2D texture;

	/// <summary>
	/// Calls before, reads the whole screen at the end of the frame, then calls after and done.
	/// </summary>
	public void CaptureScreenShot(Action before, Action after, Action done)
	{
		StartCoroutine(Capture(before, after, done));
	}

	private IEnumerator Capture(Action before, Action after, Action done)
	{
		before();
		// 描画が終わってから読む
		yield return new WaitForEndOfFrame();

		texture = new Texture2D(Screen.width, Screen.height);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();

		after();
		done();
	}

	/// <summary>
	/// The last screenshot taken, or null before the first.
	/// </summary>
	public Texture2D GetTexture()
	{
		return texture;
	}
}
