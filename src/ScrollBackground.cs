/*
 * Each frame, in LateUpdate, sets this background's local X from the scroll content's horizontal
 * position times scale.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージセレクトの背景をスクロールに合わせて動かす
/// </summary>
public class ScrollBackground : MonoBehaviour
{
	public ScrollRect scrollRect;
	/// <summary>スクロール量に掛ける倍率 (BackgroundReplicatorも読む)</summary>
	public float scale = 1;

	void LateUpdate()
	{
		// Content at x -300 with scale 0.5 puts the background at -150.
		transform.localPosition = transform.localPosition.SetX(scrollRect.content.anchoredPosition.x * scale);
	}
}
