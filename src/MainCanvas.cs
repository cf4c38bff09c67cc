/*
 * On Awake, sets the CanvasScaler to match by width on screens narrower than the 640 by 1136
 * reference. It also has helpers that give the safe-area insets in reference units and that run an
 * action after a number of frames.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainCanvas : MonoBehaviour
{
	[SerializeField]
	private RectTransform[] headerTransformArray;

	[SerializeField]
	private RectTransform[] footerTransformArray;

	private void Awake()
	{
		UpdateCanvas();
	}

	private bool HasSafeArea()
	{
		Rect safeArea = GetSafeArea();
		return Screen.height != (int)safeArea.height;
	}

	// Get safe area of the device.
	private Rect GetSafeArea()
	{
		return Screen.safeArea;
	}

	/// <summary>
	/// 上セーフエリア取得
	/// </summary>
	private int GetSafeAreaTop()
	{
		Rect safeArea = GetSafeArea();
		// Scales so the safe area's height counts as 1136. For example, a 2436 screen with a safe
		// height of 2202 at y 102 gives (2436-2202-102)/2202*1136 = 68.
		return (int)((Screen.height - safeArea.height - safeArea.y) / safeArea.height * 1136f);
	}

	/// <summary>
	/// 下セーフエリア取得
	/// </summary>
	private int GetSafeAreaBottom()
	{
		Rect safeArea = GetSafeArea();
		return (int)(safeArea.y / safeArea.height * 1136f);
	}

	private void UpdateCanvas()
	{
		float referenceAspect = 640f / 1136f;
		float deviceAspect = (float)Screen.width / Screen.height;

		// 横幅が理論値より大きい場合は補正しない
		if (referenceAspect > deviceAspect)
		{
			CanvasScaler scaler = GetComponent<CanvasScaler>();
			scaler.matchWidthOrHeight = 0f; // width
		}
	}

	/// <summary>
	/// 遅延メソッド
	/// </summary>
	private Coroutine CallWaitForFrame(MonoBehaviour monoBehaviour, int frameCount, Action act)
	{
		return monoBehaviour.StartCoroutine(DoCallWaitForFrame(frameCount, act));
	}

	private IEnumerator DoCallWaitForFrame(int frameCount, Action act)
	{
		int i = 0;
		while (i < frameCount)
		{
			yield return null;
			i++;
		}
		act();
	}
}
