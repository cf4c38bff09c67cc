/*
 * Saves player data when the app is paused and when this component is destroyed.
 */
using UnityEngine;

public class RadishGameDataSaver : MonoBehaviour
{
	private bool isPause = false;

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			isPause = true;
			SaveData();
		}
		else if (isPause)
		{
			isPause = false;
		}
	}

	private void OnDestroy()
	{
		SaveData();
	}

	private void SaveData()
	{
		RadishGameDataManager.SaveRadishGameData();
	}
}
