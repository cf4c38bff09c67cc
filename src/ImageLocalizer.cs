/*
 * Swaps sprites on configured Images to match the device language, and leaves the Japanese sprites
 * as authored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ImageLocalizeData
{
	[SerializeField]
	private Image image;

	[SerializeField]
	private Sprite[] localizeSpriteArray = new Sprite[4];

	public void Localize(int index)
	{
		image.sprite = localizeSpriteArray[index];
	}
}

public class ImageLocalizer : MonoBehaviour
{
	[SerializeField]
	private ImageLocalizeData[] localizeDataArray;

	private void Awake()
	{
		LanguageDataType langType = SingletonMonoBehaviour<LanguageManager>.Instance.GetDeviceLanguageDataType();
		if (langType == LanguageDataType.Japanese)
		{
			return;
		}
		// The enum's integer value indexes each sprite array, so the sprite slots must follow the
		// language enum's order.
		int index = (int)langType;
		foreach (ImageLocalizeData data in localizeDataArray)
		{
			data.Localize(index);
		}
	}
}
