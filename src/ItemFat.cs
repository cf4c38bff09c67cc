/*
 * Pickup that copies five climbing parameters into Overweight and only then calls Begin. The order
 * matters because Overweight's Initialize reads these fields when pushing them onto the girl.
 */
using UnityEngine;

public class ItemFat : Item<Overweight>
{
    [Header("しがみつき時間")]
    public float withstandTime;

    [Header("重力加速度")]
    public float gravity = Physics.gravity.y * 0.5f;

    [Header("一度に登る力")]
    public float power = 10;

    [Header("疲労中の一度に登る力")]
    public float fatiguePower = 4;

    [Header("疲労中のしがみつき時間")]
    public float fatigueWithstandTime = 0.5f;

    protected override void Invocation(Overweight target)
    {
        target.gravity = gravity;
        target.power = power;
        target.withstandTime = withstandTime;
        target.fatiguePower = fatiguePower;
        target.fatigueWithstandTime = fatigueWithstandTime;

        target.Begin();
    }
}
