/*
 * Makes the root pop out twice per round: shown for enableTime, retracted, shown again straight
 * away with zero shown time, then hidden for disableTime.
 */
using UnityEngine;

public class FibrousRootDoubleAction : FibrousRootParent
{

    [Header("表示時間")]
    public float enableTime;
    public float firstOffsetTime;
    bool doubleFlag;

    [Header("非表示時間")]
    public float disableTime = 1.5f;

    protected override float FirstOffsetTime()
    {
        return firstOffsetTime;
    }

    protected override float NextDisableTime()
    {
        // doubleFlag flips only here; NextEnableTime just reads it, so this relies on the enable
        // and disable requests alternating.
        if (doubleFlag)
        {
            doubleFlag = false;
            return disableTime;
        }
        else
        {
            doubleFlag = true;
            return 0;
        }

    }

    protected override float NextEnableTime()
    {
        if (doubleFlag)
        {
            return 0f;
        }
        else
        {
            return enableTime;
        }
    }
}
