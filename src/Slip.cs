/*
 * Status ailment that saves the girl's five climbing parameters, applies its own and shows an
 * effect animation while active. The effect plays start and then wait. Destruct restores the saved
 * values, plays end and hides the effect from that animation's callback.
 */
using UnityEngine;

public class Slip : StatusAilment
{
    public Script_SpriteStudio_Root effectAnimation;

    public Girl girl;
    public float withstandTime;

    public float gravity = Physics.gravity.y * 0.5f;

    public float power = 10;

    /// <summary>
    /// ItemSlip sets neither this nor fatigueWithstandTime, so the girl gets the values already
    /// held here while slipping.
    /// </summary>
    public float fatiguePower = 10;

    public float fatigueWithstandTime;

    /// <summary>
    /// These are filled in Initialize and written back in Destruct. StatusAilment.End runs Destruct
    /// only after Begin has run Initialize.
    /// </summary>
    private float tmpGravity;
    private float tmpPower;
    private float tmpWithstandTime;
    private float tmpFatiguePower;
    private float tmpFatigueWithstandTime;
    protected override void Initialize()
    {
        tmpGravity = girl.gravity;
        tmpPower = girl.power;
        tmpWithstandTime = girl.withstandTime;
        tmpFatiguePower = girl.fatiguePower;
        tmpFatigueWithstandTime = girl.fatigueWithstandTime;

        girl.gravity = gravity;
        girl.power = power;
        girl.withstandTime = withstandTime;
        girl.fatiguePower = fatiguePower;
        girl.fatigueWithstandTime = fatigueWithstandTime;

        effectAnimation.gameObject.SetActive(true);
        // wait is started from the callback passed with start, so it follows the start animation.
        effectAnimation.AnimationPlay("start", 1, ()=>
        {
            effectAnimation.AnimationPlay("wait", -1);
        });
    }

    protected override void Destruct()
    {
        girl.gravity = tmpGravity;
        girl.power = tmpPower;
        girl.withstandTime = tmpWithstandTime;
        girl.fatiguePower = tmpFatiguePower;
        girl.fatigueWithstandTime = tmpFatigueWithstandTime;

        effectAnimation.AnimationPlay("end", 1, () =>
        {
            // Deactivating from the end callback keeps the effect visible until the end animation
            // has played.
            effectAnimation.gameObject.SetActive(false);
        });
    }
}
