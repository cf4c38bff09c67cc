/*
 * Runs the show/hide cycle from two inspector lists in order, looping back to the first entry
 * after the last, with each list keeping its own position.
 */
using UnityEngine;

public class FibrousRootOrder : FibrousRootParent
{
    [Header("初回非表示時間")]
    public float firstOffsetTime;

    [Header("非表示時間")]
    public float[] disableTime = new float[] { 2f };

    [Header("表示時間")]
    public float[] enableTime = new float[1];

    int disableIndex;
    int enableIndex;

    protected override float FirstOffsetTime()
    {
        return firstOffsetTime;
    }

    protected override float NextDisableTime()
    {
        // Wraps before reading, so with {2, 3} the hidden times run 2, 3, 2, 3.
        if (disableIndex >= disableTime.Length)
        {
            disableIndex = 0;
        }
        return disableTime[disableIndex++];
    }

    protected override float NextEnableTime()
    {
        if (enableIndex >= enableTime.Length)
        {
            enableIndex = 0;
        }
        return enableTime[enableIndex++];
    }
}
