/*
 * Changes climbing power while the girl is on this block and restores the default when she leaves.
 */
using UnityEngine;

/// <summary>
/// 高所恐怖症(faganophobia)
/// 登る力が弱くなる
/// </summary>
public class StatusAilmentBlockRoughness : StatusAilmentBlock
{
	// 1回目, 2回目, 3回目……と最大値リミットまで切り替えられる
	public float[] percent = new float[]{ 0.5f, 1.1f };

	protected override void Begin(Girl girl)
    {
        // The table repeats: with { 0.5, 1.1 }, climb counts 0, 1 and 2 get 0.5, 1.1 and 0.5 times
        // the power.
        girl.ChangeGetPowerFunc((power, climbCount) => power * percent[climbCount % percent.Length]);
    }

    protected override void End(Girl girl)
    {
        girl.ResetGetPowerFunc();
    }
}
