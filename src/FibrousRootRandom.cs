/*
 * Draws every duration at random: hidden and shown times between their min and max, and the first
 * hidden wait between zero and disableTimeMin so roots start out of step.
 */
using UnityEngine;

public class FibrousRootRandom : FibrousRootParent
{
    [Header("最短表示時間")]
    public float enableTimeMin;

    [Header("最長表示時間")]
    public float enableTimeMax;

    [Header("最短非表示時間")]
    public float disableTimeMin = 1.5f;

    [Header("最長非表示時間")]
    public float disableTimeMax = 2.5f;

    protected override float FirstOffsetTime()
    {
        return Random.Range(0f, disableTimeMin);
    }

    protected override float NextDisableTime()
    {
        return Random.Range(disableTimeMin, disableTimeMax);
    }

    protected override float NextEnableTime()
    {
        return Random.Range(enableTimeMin, enableTimeMax);
    }
}
