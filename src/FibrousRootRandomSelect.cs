/*
 * Picks each duration at random from the inspector arrays; the integer Random.Range excludes its
 * upper bound, so indices run 0 to Length-1.
 */
using UnityEngine;

public class FibrousRootRandomSelect : FibrousRootParent
{
    [Header("非表示時間")]
    public float[] disableTime;

    [Header("表示時間")]
    public float[] enableTime;

    protected override float FirstOffsetTime()
    {
        // The first wait is a random fraction of one randomly chosen hidden time.
        return Random.Range(0f, this.disableTime[Random.Range(0, disableTime.Length)]);
    }

    protected override float NextDisableTime()
    {
        return this.disableTime[Random.Range(0, disableTime.Length)];
    }

    protected override float NextEnableTime()
    {
        return this.enableTime[Random.Range(0, enableTime.Length)];
    }
}
