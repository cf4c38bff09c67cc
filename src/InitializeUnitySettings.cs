/*
 * Runs once before the first scene loads. It sets the frame rate, spawns a persistent object from
 * Resources, starts analytics and leaves fullscreen. Then, only when no saved player data exists,
 * it builds that data from older per-stage keys and saves it. A one-time step copies states from
 * StageState_N keys and marks DataMigrated with the app version, and a later pass copies each
 * stage's state, failure count, death place and best time.
 */
using UnityEngine;

public class InitializeUnitySettings : MonoBehaviour
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void Initialize()
	{
		Application.targetFrameRate = 60;

		GameObject dontDestroyObject = Resources.Load<GameObject>(path: "DontDestroyObject");
		DontDestroyOnLoad(Instantiate(dontDestroyObject));

		AnalyticsManager.Initialize();

		Screen.fullScreen = false;

		// When saved data is present, the older keys are not read.
		if (RadishGameDataManager.ExistsRadishGameData())
		{
			return;
		}

		RadishGameData radishGameData = RadishGameDataManager.RadishGameData;

		// With no play count key there is nothing to migrate, so the step is only marked as done.
		if (!DataManager.Exists(Const.TotalPlayCountTag))
		{
			DataManager.Save("DataMigrated", Application.version);
		}
		else if (!DataManager.Exists("DataMigrated"))
		{
			for (int stage = 1; stage <= 100; stage++)
			{
				string tag = $"StageState_{stage}";
				if (DataManager.Exists(tag))
				{
					// Stage numbers run from 1, while the list indexes from 0.
					radishGameData.stageDataList[stage - 1].stageState = DataManager.Load<StageState>(tag);
				}
			}

			DataManager.Save("DataMigrated", Application.version);
		}

		for (int stage = 1; stage <= GameDataManager.GameData.StageCount; stage++)
		{
			if (DataManager.Exists($"StageState_Numbering{stage}"))
			{
				radishGameData.stageDataList[stage - 1].stageState = DataManager.Load<StageState>($"StageState_Numbering{stage}");
			}
			if (DataManager.Exists($"FailedCount_{stage}"))
			{
				radishGameData.stageDataList[stage - 1].failedCount = DataManager.Load<int>($"FailedCount_{stage}");
			}
			if (DataManager.Exists($"PreviousDeadPlace_{stage}"))
			{
				radishGameData.stageDataList[stage - 1].previousDeadPlace = DataManager.Load<float>($"PreviousDeadPlace_{stage}");
			}
			if (DataManager.Exists($"FastestTimeRecord_{stage}"))
			{
				radishGameData.stageDataList[stage - 1].fastestTimeRecord = DataManager.Load<float>($"FastestTimeRecord_{stage}");
			}
		}

		RadishGameDataManager.SaveRadishGameData();
	}
}
