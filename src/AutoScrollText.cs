/*
 * Loops a UI element across its parent. It jumps to the parent's right edge and scrolls left at
 * triple speed until its anchored x reaches 0. It holds there for two seconds, then scrolls at
 * normal speed until its whole width has passed the left edge.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 連続で動く
/// </summary>
public class AutoScrollText : MonoBehaviour
{
	RectTransform rectTransform;
	float parentSizeX;
	public float speed = 100;

	void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		// The parent's width is read only once, so a later resize of the parent does not move the
		// start point.
		parentSizeX = transform.parent.GetComponent<RectTransform>().rect.width;
	}

	IEnumerator Start()
	{
		while (true)
		{
			var p = rectTransform.anchoredPosition;
			p.x = parentSizeX;
			rectTransform.anchoredPosition = p;

			// 画面内に来るまで速くスクロール
			while(rectTransform.anchoredPosition.x > 0)
			{
				yield return null;
				rectTransform.AddLocalPositionX(-speed * 3 * Time.deltaTime);
			}

			// 位置を揃える
			p = rectTransform.anchoredPosition;
			p.x = 0;
			rectTransform.anchoredPosition = p;
			yield return new WaitForSeconds(2);

			// 画面外に来るまでスクロール
			while (rectTransform.anchoredPosition.x > -rectTransform.rect.width)
			{
				yield return null;
				rectTransform.AddLocalPositionX(-speed * Time.deltaTime);
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
}
