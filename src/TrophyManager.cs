using UnityEngine;
using AdvancedInspector;
using System.Collections.Generic;

/// <summary>
/// なぞのランキングトロフィーシステム(苦情対応)
/// </summary>
public class TrophyManager : MonoBehaviour
{
	[System.Serializable]
	public class SFDictionary : UDictionary<int, GameObject> { }
	public SFDictionary trophies = new SFDictionary();
	public GameObject sheet;

	void Awake()
	{
		var list = IEnumerator2List(trophies.GetEnumerator());
		// Sorted by stage number so each trophy checks only the stages between the previous
		// trophy's key and its own.
		list.Sort((a, b) => a.Key - b.Key);

		int count = 0;
		int minStageNum = 0;
		foreach (var pair in list)
		{
			// minStageNum から max(pair.Key, GameDataManager.GameData.StageCount) の間に未クリアの面数が無かったら成立
			bool allCleared = true;
			// A trophy shows only if every stage in this range is Cleared or higher; a
			// range with no stages, such as equal keys, leaves it shown.
			for (int i = minStageNum; i < pair.Key; i++)
			{
				if (!allCleared)
					break;
				GameDataManager.GameData.FindStageData(i, stageData =>
				{
                    // StageState.PERFECT, NONE の2種類だけ受け付ける
                    allCleared = stageData.StageState >= StageState.Cleared;
				});
			}

			if (allCleared)
			{
				pair.Value.SetActive(true);
				count++;
			}
			// Ranges do not overlap, so a stage that is not perfect blocks only the first trophy
			// whose range contains it.
			minStageNum = pair.Key;
		}
		// 少なくとも一つ有ったら書かせる
		if (count > 0)
			sheet.SetActive(true);
	}

	#region 拡張って程じゃないけど…

	public List<T> IEnumerator2List<T>(IEnumerator<T> e)
	{
		var list = new List<T>();
		while (e.MoveNext())
		{
			list.Add(e.Current);
		}
		return list;
	}

    #endregion
}
