/*
 * Accumulates play time across sessions: Awake loads the saved total (zero if none), Update adds
 * each frame's delta, and pausing or calling Save stores it.
 */
using UnityEngine;

/// <summary>
/// 计时器，用于统计游戏总耗时
/// </summary>
public class PlayTimeRecorder : SingletonMonoBehaviour<PlayTimeRecorder>
{
    /// <summary>
    /// 游戏总耗时
    /// </summary>
    private float totalPlayTime;

    private void Awake()
    {
        totalPlayTime = DataManager.LoadOrDefault(Const.TotalPlayTimeTag, 0f);
    }

    private void Update()
    {
        // Time.deltaTime follows Time.timeScale, so slowed or stopped time adds less.
        totalPlayTime += Time.deltaTime;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            Save();
    }

    public void Save()
    {
        DataManager.Save(Const.TotalPlayTimeTag, totalPlayTime);
    }
}
