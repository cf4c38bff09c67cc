/*
 * Pickup that passes its wave length to Wave, then begins it.
 */
using UnityEngine;

public class ItemWave : Item<Wave>
{
    [Header("波の幅")]
    public float length = 10;

    protected override void Invocation(Wave target)
    {
        target.length = length;
        target.Begin();
    }
}
