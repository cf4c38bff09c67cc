/*
 * Status ailment that swaps the girl's five climbing parameters for its own while active.
 * Initialize saves the girl's current values in the tmp fields, writes the configured ones, sets
 * the Fat animation flag and replays the particle effect at the girl. Destruct writes the saved
 * values back, clears the flag and replays the effect at the girl's new position.
 */
using UnityEngine;

public class Overweight : StatusAilment
{
    public ParticleSystem effect;

    public Girl girl;
    public GirlAnimation girlAnimation;

    public float gravity = Physics.gravity.y * 0.5f;
    public float power = 10;
    public float withstandTime;
    public float fatiguePower = 10;
    public float fatigueWithstandTime;

    /// <summary>
    /// These hold the girl's values from Initialize. StatusAilment.End calls Destruct only after
    /// Begin has run Initialize, so they are filled before Destruct restores them.
    /// </summary>
    private float tmpGravity;
    private float tmpPower;
    private float tmpWithstandTime;
    private float tmpFatiguePower;
    private float tmpFatigueWithstandTime;

    private void Awake()
    {
        // Sorting order 1 draws the particles above renderers left at the default order 0 in the
        // same sorting layer.
        effect.GetComponent<ParticleSystemRenderer>().sortingOrder = 1;
    }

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

        girlAnimation.Fat = true;

        effect.transform.position = girl.transform.position;
        // Clear drops particles from an earlier burst before replaying, so only the fresh burst at
        // the girl's position is visible.
        effect.Clear();
        effect.Play();
    }

    protected override void Destruct()
    {
        girl.gravity = tmpGravity;
        girl.power = tmpPower;
        girl.withstandTime = tmpWithstandTime;
        girl.fatiguePower = tmpFatiguePower;
        girl.fatigueWithstandTime = tmpFatigueWithstandTime;

        girlAnimation.Fat = false;

        effect.transform.position = girl.transform.position;
        effect.Clear();
        effect.Play();
    }
}
