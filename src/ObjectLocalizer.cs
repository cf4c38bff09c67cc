/*
 * Activates, for each configured group, only the object that matches the device language, and
 * leaves Japanese scenes as authored.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectLocalizeData
{
	[SerializeField]
	private GameObject[] objectArray = new GameObject[4];

	public void Localize(int index)
	{
		for (int i = 0; i < objectArray.Length; i++)
		{
			// The enum value selects the slot, so slot order must follow the language enum, and
			// every other slot is switched off.
			objectArray[i].SetActive(i == index);
		}
	}
}

public class ObjectLocalizer : MonoBehaviour
{
	[SerializeField]
	private ObjectLocalizeData[] localizeDataArray;

	private void Awake()
	{
		LanguageDataType langType = SingletonMonoBehaviour<LanguageManager>.Instance.GetDeviceLanguageDataType();
		if (langType == LanguageDataType.Japanese)
		{
			return;
		}
		int index = (int)langType;
		foreach (ObjectLocalizeData data in localizeDataArray)
		{
			data.Localize(index);
		}
	}
}
