/*
 * Status ailment that adds sunglasses to the girl animation, sets this object's Animator Level
 * integer, fires Begin and fades to darknessSnapshot over half a second. Destruct undoes each
 * step, firing End instead.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Darkness : StatusAilment
{
    public GirlAnimation girlAnimation;
    public AudioMixerSnapshot defaultSnapshot;
    public AudioMixerSnapshot darknessSnapshot;

    [Range(1, 2)]
    public int level = 1;

    protected override void Initialize()
    {
        girlAnimation.AddSunglasses();

        var animator = GetComponent<Animator>();
        animator.SetInteger("Level", level);
        animator.SetTrigger("Begin");

        darknessSnapshot.TransitionTo(0.5f);
    }

    protected override void Destruct()
    {
        girlAnimation.RemoveSunglasses();

        GetComponent<Animator>().SetTrigger("End");

        defaultSnapshot.TransitionTo(0.5f);
    }
}
