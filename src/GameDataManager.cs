/*
 * Loads the stage asset from Resources on first access and caches it, and offers stage lookups and
 * the play count kept in saved player data.
 */
using System.Linq;
using UnityEngine;

public static class GameDataManager
{
	public static GameData GameData
	{
		get
		{
			return gameDataCache ?? (gameDataCache = LoadGameData());
		}
	}
	private static GameData gameDataCache;

	public static StageData FirstViewStageData()
	{
		// Picks the first stage still NonCleared in asset order; if no stage is in that state, it
		// falls back to the final stage.
		return GameData.stages.ToList().Find(stage => stage.StageState == StageState.NonCleared) ?? GameData.stages.Last();
	}

	private static GameData LoadGameData()
	{
		return Resources.Load<GameData>(path: "GameDatas/DevelopmentGameData");
	}

	public static StageData LastStage()
	{
		return GameData.stages.Last();
	}

	public static int TotalPlayCount
	{
		get { return RadishGameDataManager.RadishGameData.totalPlayCount; }
	}

	public static void AddPlayCount()
	{
		RadishGameDataManager.RadishGameData.totalPlayCount++;
	}
}
