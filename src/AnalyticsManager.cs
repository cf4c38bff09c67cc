/*
 * Sends named custom events to Unity Analytics for game start, stage begin and end, the review and
 * store buttons, sharing, and data loading. Every public method follows the same pattern on one
 * shared static dictionary: clear it, add the event's parameters, then pass it to
 * Analytics.CustomEvent under a fixed event name. Because the dictionary is shared, each call
 * overwrites whatever the previous call left in it.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// アナリティクスマネージャ
/// </summary>
public static class AnalyticsManager
{
	/// <summary>
	/// ゲームが起動されたとき
	/// </summary>
	public static void Initialize()
	{
		// Clearing first matters because Dictionary.Add throws on a key that is already present.
		// Without it, a second Initialize call would fail on "Version", and keys left by other
		// events would be sent along.
		analysisParametersDic.Clear();
		// For an Application.version of 1.2, this stores "Ver 1.2".
		analysisParametersDic.Add("Version", string.Format("Ver {0}", Application.version));
		analysisParametersDic.Add("Genuine", Application.genuine);
		analysisParametersDic.Add("GenuineCheckAvailable", Application.genuineCheckAvailable);
		Analytics.CustomEvent("Initialize", analysisParametersDic);
	}

	/// <summary>
	/// ステージが開始されたとき
	/// </summary>
	public static void StageBegin(StageData stageData)
	{
		analysisParametersDic.Clear();
		// stageData must not be null, because its StageNumberingAnalytics value is read directly.
		analysisParametersDic.Add("StageName", stageData.StageNumberingAnalytics);
		Analytics.CustomEvent("StageBegin", analysisParametersDic);
	}

	/// <summary>
	/// ステージが終了したとき
	/// </summary>
	public static void StageEnd(StageData stageData, StageEndState state)
	{
		analysisParametersDic.Clear();
		analysisParametersDic.Add("StageName", stageData.StageNumberingAnalytics);
		// Enum ToString sends the member name as text rather than its numeric value.
		analysisParametersDic.Add("State", state.ToString());
		Analytics.CustomEvent("StageEnd", analysisParametersDic);
	}

	/// <summary>
	/// Reviewを押したとき
	/// </summary>
	public static void Review(StageData stageData, bool transition)
	{
		analysisParametersDic.Clear();
		analysisParametersDic.Add("StageName", stageData.StageNumberingAnalytics);
		analysisParametersDic.Add("Transition", transition);
		Analytics.CustomEvent("Review", analysisParametersDic);
	}

	/// <summary>
	/// DeveloperStoreを押したとき
	/// </summary>
	public static void DeveloperStore(StageData stageData)
	{
		analysisParametersDic.Clear();
		analysisParametersDic.Add("StageName", stageData.StageNumberingAnalytics);
		Analytics.CustomEvent("DeveloperStore", analysisParametersDic);
	}

	/// <summary>
	/// アプリ広告を押したとき
	/// </summary>
	public static void AppliStore(string appliName, bool transition)
	{
		analysisParametersDic.Clear();
		// This event is keyed by the caller's app name rather than by StageData, so it can be sent
		// without a current stage.
		analysisParametersDic.Add("AppliName", appliName);
		analysisParametersDic.Add("Transition", transition);
		Analytics.CustomEvent("AppliStore", analysisParametersDic);
	}

	/// <summary>
	/// シェアを押したとき
	/// </summary>
	public static void Share(StageData stageData)
	{
		analysisParametersDic.Clear();
		analysisParametersDic.Add("StageName", stageData.StageNumberingAnalytics);
		Analytics.CustomEvent("Share", analysisParametersDic);
	}

	/// <summary>
	/// データロードが完了したとき
	/// </summary>
	public static void DataLoad(DataLoadState dataLoadState)
	{
		analysisParametersDic.Clear();
		analysisParametersDic.Add("State", dataLoadState.ToString());
		Analytics.CustomEvent("DataLoad", analysisParametersDic);
	}

	/// <summary>
	/// アナリティクスパラメータ
	/// </summary>
	private static Dictionary<string, object> analysisParametersDic = new Dictionary<string, object>();
}
