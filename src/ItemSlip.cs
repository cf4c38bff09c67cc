/*
 * Pickup that copies gravity, power and withstandTime into Slip before Begin, which pushes them
 * onto the girl.
 */
using UnityEngine;

public class ItemSlip : Item<Slip>
{
    [Header("しがみつき時間")]
    public float withstandTime;

    [Header("重力加速度")]
    public float gravity = Physics.gravity.y * 0.5f;

    [Header("一度に登る力")]
    public float power = 10;

    protected override void Invocation(Slip target)
    {
        target.gravity = gravity;
        target.power = power;
        target.withstandTime = withstandTime;

        target.Begin();
    }
}
