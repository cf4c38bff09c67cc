/*
 * Holds saved player progress and loads and saves it as encrypted XML through DataManager. The
 * first read of the cached property tries the main copy, then the backup, then fresh data, and
 * reports each fallback to analytics. Each load pads the stage list to the asset's stage count and
 * stamps the current app version. Saving writes both the main and the backup copies.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
public class RadishStageData
{
	/// <summary>
	/// The stored XML uses these names rather than the field names, so renaming them leaves
	/// existing saves unable to fill that field.
	/// </summary>
	[DataMember(Name = "Data1")]
	public StageState stageState = StageState.NonCleared;

	[DataMember(Name = "Data2")]
	public int failedCount = 0;

	[DataMember(Name = "Data3")]
	public float previousDeadPlace = -1f;

	/// <summary>
	/// 3599.999 seconds, just under one hour, stands for "no record yet"; ExistsFastestTimeRecord
	/// tests for a value strictly below it.
	/// </summary>
	[DataMember(Name = "Data4")]
	public float fastestTimeRecord = 3599.999f;

	public bool ExistsFastestTimeRecord
	{
		get
		{
			return 3599.999f > fastestTimeRecord;
		}
	}
}

[DataContract]
public class RadishGameData
{
	[DataMember(Name = "Data1")]
	public string lastPlayedVersion = "0.0";

	[DataMember(Name = "Data2")]
	public System.Collections.Generic.List<RadishStageData> stageDataList = new System.Collections.Generic.List<RadishStageData>();

	[DataMember(Name = "Data3")]
	public int totalPlayCount = 0;

	/// <summary>
	/// Takes a 1-based stage number.
	/// </summary>
	public RadishStageData GetStageData(int stage) {
		return stageDataList[stage - 1];
	}

	/// <summary>
	/// Appends default entries until the list covers every stage. For example, 10 saved entries and
	/// 12 stages gives 2 new entries. Longer lists are left as they are.
	/// </summary>
	public void OnDeserialized()
	{
		if (stageDataList.Count < GameDataManager.GameData.StageCount)
		{
			for (int stage = stageDataList.Count; stage < GameDataManager.GameData.StageCount; stage++)
			{
				stageDataList.Add(new RadishStageData());
			}
		}
	}
}

public static class RadishGameDataManager
{
	public static RadishGameData RadishGameData
	{
		get
		{
			return dataCache ?? (dataCache = LoadRadishGameData());
		}
	}
	private static RadishGameData dataCache;

	public static bool ExistsRadishGameData()
	{
		return DataManager.Exists(Const.RadishGameDataTag) || DataManager.ExistsBackup(Const.RadishGameDataTag);
	}

	private static RadishGameData LoadRadishGameData()
	{
		RadishGameData gameData = null;

		if (DataManager.Exists(Const.RadishGameDataTag))
		{
			try
			{
				// Any exception from decrypting or parsing the main copy moves the load on to the
				// backup.
				gameData = StringToRadishGameData(str: DataManager.Load<string>(Const.RadishGameDataTag));
			}
			catch (Exception)
			{
				Debug.LogError("Load RadishGameData is Clashed!!");
				try
				{
					gameData = StringToRadishGameData(str: DataManager.LoadBackup(Const.RadishGameDataTag));
					AnalyticsManager.DataLoad(DataLoadState.ClashedMainUsedBackup);
				}
				catch (Exception)
				{
					Debug.LogError("Load Backup RadishGameData is Clashed!!");
					// If both copies fail, progress restarts from defaults.
					gameData = CreateData();
					AnalyticsManager.DataLoad(DataLoadState.ClashedMainBackupClashed);
				}
			}
		}
		else if (DataManager.ExistsBackup(Const.RadishGameDataTag))
		{
			Debug.LogError("Load RadishGameData is Empty!!");
			try
			{
				gameData = StringToRadishGameData(str: DataManager.LoadBackup(Const.RadishGameDataTag));
				AnalyticsManager.DataLoad(DataLoadState.EmptyMainUsedBackup);
			}
			catch (Exception)
			{
				Debug.LogError("Load Backup RadishGameData is Clashed!!");
				gameData = CreateData();
				AnalyticsManager.DataLoad(DataLoadState.EmptyMainBackupClashed);
			}
		}
		else
		{
			gameData = CreateData();
		}

		// Padding also runs for fresh data, because CreateData starts with an empty list.
		gameData.OnDeserialized();
		// Only the stored version field changes here; it is written on the next save.
		if (StringExtensions.CompareVersion(Application.version, gameData.lastPlayedVersion) != 0)
		{
			gameData.lastPlayedVersion = Application.version;
		}
		return gameData;
	}

	private static RadishGameData CreateData()
	{
		return new RadishGameData
		{
			lastPlayedVersion = Application.version,
		};
	}

	/// <summary>
	/// Replaces the cache only if the string decrypts and parses, padded to the stage count as a
	/// load is. On failure the cache stays as it was and false is returned.
	/// </summary>
	public static bool OverWriteRadishGameData(string dataString)
	{
		try
		{
			RadishGameData gameData = StringToRadishGameData(dataString);
			gameData.OnDeserialized();
			dataCache = gameData;
			return true;
		}
		catch
		{
			return false;
		}
	}

	public static void SaveRadishGameData()
	{
		string dataString = RadishGameDataToString(RadishGameData);
		DataManager.SaveAndBackup(Const.RadishGameDataTag, dataString);
	}

	public static string GetRadishGameDataString()
	{
		return RadishGameDataToString(RadishGameData);
	}

	private static string RadishGameDataToString(RadishGameData data)
	{
		// Long dictionary element names are shortened before encryption, and
		// StringToRadishGameData reverses the same replacements, so the two lists must stay in
		// step.
		string dataString = data.DataToXML(true).Replace("KeyValueOfintint", "KVOii").Replace("KeyValueOfintlong", "KVOil").Replace("KeyValueOfintInfiniteFloat", "KVOiIF");
		return AvoEx.AesEncryptor.Encrypt(dataString);
	}

	private static RadishGameData StringToRadishGameData(string str)
	{
		return AvoEx.AesEncryptor.DecryptString(str).Replace("KVOii", "KeyValueOfintint").Replace("KVOil", "KeyValueOfintlong").Replace("KVOiIF", "KeyValueOfintInfiniteFloat").XMLToData<RadishGameData>();
	}
}
