/*
 * Pickup that copies its rotateAngle into the BadWithDirections ailment, then calls Begin.
 */
using UnityEngine;

public class ItemBadWithDirections : Item<BadWithDirections>
{
    [Header("回転角度")]
    public float rotateAngle = 30;

    protected override void Invocation(BadWithDirections target)
    {
        target.rotateAngle = rotateAngle;
        target.Begin();
    }
}
