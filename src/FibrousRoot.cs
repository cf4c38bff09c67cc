/*
 * Gives the shared show/hide cycle fixed timings: one first hidden wait, then the same shown and
 * hidden durations every round, each set per instance.
 */
using UnityEngine;

public class FibrousRoot : FibrousRootParent
{

    [Header("表示時間")]
    public float enableTime;

    [Header("初回非表示時間")]
    public float firstOffsetTime;

    [Header("非表示時間")]
    public float disableTime = 1.5f;
    
    protected override float FirstOffsetTime()
    {
        return firstOffsetTime;
    }

    protected override float NextDisableTime()
    {
        return disableTime;
    }

    protected override float NextEnableTime()
    {
        return enableTime;
    }
}
