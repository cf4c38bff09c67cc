/*
 * Pickup that hands its distortion and length targets to Confusion before Begin, so the ramps
 * Initialize starts use them.
 */
using UnityEngine;

public class ItemConfusion : Item<Confusion>
{
    [Header("歪みの強度")]
    public float distortion = 30;

    [Header("歪みの強度")]
    public float length = 0.5f;

    protected override void Invocation(Confusion target)
    {
        target.distortion = distortion;
        target.length = length;
        target.Begin();
    }
}
