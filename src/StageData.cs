/*
 * Authoring asset for one stage that also fronts the player's saved progress for it. Its position
 * in GameData's stage array is the index into the saved stage list, which all progress accessors
 * use. State and last death place are cached on the asset after the first read, and their setters
 * write to both the cache and the saved data.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu]
public class StageData : ScriptableObject
{
	[Header("種類")]
	public RadishSpriteData radishSpriteData;

	[Header("高さ")]
	[SerializeField]
	private int height;

	[Header("ステージ構成")]
	public StageBlock[] stageBlockPrefabs;

	[Header("大根状態異常構成")]
	public StatusAilmentBlock[] statusAilmentBlockPrefabs;

	[Header("すずめ出現匹数")]
	public int sparrowCount;

	[Header("ゴリラ出現")]
	public bool enabledGorilla;

	/// <summary>
	/// Non means the value has not been read yet; the StageState getter fills it from saved data on
	/// first use.
	/// </summary>
	private StageState stateCache = StageState.Non;
    
	/// <summary>
	/// Any value below -1 marks the cache as unread, and -1 itself means no death place is
	/// recorded.
	/// </summary>
	private float previousDeadPlaceLerpCache = -10f;

	[Header("スキップ可能条件の失敗回数")]
	public int failedCountOfSkippableConditions = 3;

	[Header("ヒント表示条件の失敗回数")]
	public int failedCountOfTipsDisplayConditions = 3;

	[Header("ゴリラスピードLv")]
	[Range(1, 3)]
	public int gorillaSpeedLevel = 1;

	public int Height => height;

	/// <summary>
	/// Searches the list on each call and returns -1 if this asset is not among GameData's stages.
	/// </summary>
	public int Index => GameDataManager.GameData.stages.ToList().IndexOf(this);

	public int StageNumbering => Index + 1;

	private static readonly int StageNumberingFormatId = 2001;

	/// <summary>
	/// Vertical form: with Chinese characters enabled, stage 10 becomes 一〇 before formatting.
	/// </summary>
	public string StageNumberingV => string.Format(SingletonMonoBehaviour<LanguageManager>.Instance.GetWordUI(StageNumberingFormatId), ChineseNumeralsReplacer(StageNumbering.ToString()));

	public string StageNumberingH => string.Format(SingletonMonoBehaviour<LanguageManager>.Instance.GetWordUI(StageNumberingFormatId), StageNumbering);

	/// <summary>
	/// Zero-padded to three digits, so stage 7 gives Stage007.
	/// </summary>
	public string StageNumberingAnalytics => $"Stage{StageNumbering:000}";

	private string ChineseNumeralsReplacer(string str)
	{
		if (!SingletonMonoBehaviour<LanguageManager>.Instance.IsChineseCharacters)
		{
			return str;
		}
		return str.
			Replace("0", "〇").
			Replace("1", "一").
			Replace("2", "二").
			Replace("3", "三").
			Replace("4", "四").
			Replace("5", "五").
			Replace("6", "六").
			Replace("7", "七").
			Replace("8", "八").
			Replace("9", "九");
	}

	public int StageBlockCount => stageBlockPrefabs.Length;

	public int StatusAilmentBlockCount => statusAilmentBlockPrefabs.Length;

	public int FailedCount => RadishGameDataManager.RadishGameData.stageDataList[Index].failedCount;

	public void AddFailedCount()
	{
		RadishGameDataManager.RadishGameData.stageDataList[Index].failedCount++;
	}

	public StageState StageState
	{
		get
		{
			if (stateCache == StageState.Non)
			{
				stateCache = RadishGameDataManager.RadishGameData.stageDataList[Index].stageState;
			}
			return stateCache;
		}
		set
		{
			stateCache = value;
			RadishGameDataManager.RadishGameData.stageDataList[Index].stageState = stateCache;
		}
	}

	public bool IsCleared => StageState >= StageState.Cleared;

	public bool ExistsFastestTimeRecord => RadishGameDataManager.RadishGameData.stageDataList[Index].ExistsFastestTimeRecord;
	public float FastestTimeRecord => RadishGameDataManager.RadishGameData.stageDataList[Index].fastestTimeRecord;

	public bool UpdateTimeRecord(bool isContinued, float timeRecord)
	{
		// Continued runs never set a record. Returns true only when an earlier record existed and
		// was beaten, so a first record returns false.
		if (!isContinued && FastestTimeRecord > timeRecord)
		{
			bool isFirstTimeRecord = ExistsFastestTimeRecord;
			RadishGameDataManager.RadishGameData.stageDataList[Index].fastestTimeRecord = timeRecord;
			return isFirstTimeRecord;
		}
		else
		{
			return false;
		}
	}

	public void StageClear(bool isContinued)
	{
		if (!IsCleared)
		{
			StageState = StageState.Cleared;
		}

		// Clearing resets the death marker, even on replays.
		PreviousDeadPlaceLerp = -1f;
	}

	public void StageSkip()
	{
		StageState = StageState.Skipped;
	}

	public float PreviousDeadPlaceLerp
	{
		get
		{
			// Once the stage is cleared, the saved death place is ignored and -1 is used.
			if (-1f > previousDeadPlaceLerpCache)
			{
				if (IsCleared)
				{
					previousDeadPlaceLerpCache = -1f;
				}
				else
				{
					previousDeadPlaceLerpCache = RadishGameDataManager.RadishGameData.stageDataList[Index].previousDeadPlace;
				}
			}
			return previousDeadPlaceLerpCache;
		}
		set
		{
			previousDeadPlaceLerpCache = value;
			RadishGameDataManager.RadishGameData.stageDataList[Index].previousDeadPlace = previousDeadPlaceLerpCache;
		}
	}

	public void SavePreviousDeadPlaceLerp(float value)
	{
		// Keeps only the farthest point reached, and the default of -1 lets any larger value in.
		if (PreviousDeadPlaceLerp < value)
		{
			PreviousDeadPlaceLerp = value;
		}
	}

	/// <summary>
	/// A stage can be skipped only while it is NonCleared, once it has enough failures, and if it
	/// is not the last stage in the asset.
	/// </summary>
	public bool IsSkippable => (StageState == StageState.NonCleared && failedCountOfSkippableConditions <= FailedCount && GameDataManager.LastStage().GetInstanceID() != GetInstanceID());

	public bool IsEnabledTips => failedCountOfTipsDisplayConditions <= FailedCount;

	public string lobiRecCategoryName
	{
		get
		{
			return StageNumbering.ToString();
		}
	}
}
