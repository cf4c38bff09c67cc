/*
 * Base for effects whose duration is measured in climbed height. Begin records the height at which
 * the effect cures and calls Initialize. Update calls End once the girl reaches that height, and
 * End runs Destruct only once per Begin.
 */
using UnityEngine;

public abstract class StatusAilment : MonoBehaviour
{
    public float effectHeight = 10;

    /// <summary>
    /// MaxValue means inactive. Beginning at height 20 with effectHeight 10 sets it to 30.
    /// </summary>
    float cureHeight = float.MaxValue;

    private void Update()
    {
        if (GameManager.Instance.girl.ClimbHeight < cureHeight)
            return;

        End();
    }

    /// <summary>
    /// 状態異常の開始
    /// </summary>
    public void Begin()
    {
        cureHeight = GameManager.Instance.girl.ClimbHeight + effectHeight;
        Initialize();
    }

    /// <summary>
    /// 状態異常の終了
    /// </summary>
    public void End()
    {
        // Any value above half of MaxValue counts as inactive, so calling End when not begun, or a
        // second time, does nothing.
        if (float.MaxValue * 0.5f < cureHeight)
            return;

        cureHeight = float.MaxValue;
        Destruct();
    }

    /// <summary>
    /// 状態異常の初期化
    /// </summary>
    protected abstract void Initialize();
    /// <summary>
    /// 状態異常の終了
    /// </summary>
    protected abstract void Destruct();
}
