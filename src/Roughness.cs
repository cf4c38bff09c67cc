/*
 * Status ailment that swaps the girl's power function so climbs cycle through the percents
 * multipliers. With the defaults, climbs 0, 1 and 2 get 0.8, 1.2 and 0.8.
 */
using UnityEngine;

public class Roughness : StatusAilment
{
    public Girl girl;
    public float[] percents = { 0.8f, 1.2f };

    protected override void Initialize()
    {
        girl.ChangeGetPowerFunc((float power, int climbCount) =>
        {
            return power * percents[climbCount % percents.Length];
        });
    }

    protected override void Destruct()
    {
        girl.ResetGetPowerFunc();
    }
}
