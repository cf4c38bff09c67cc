/*
 * Swaps the girl's gravity, power and withstand times for this block's values while she is on it,
 * and restores the saved values when she leaves.
 */
using UnityEngine;

/// <summary>
/// ツルッと足を滑らした時に疲労濃度を上昇させる
/// 滑った時はずり落ちるスピードアップし重力加速度を変更
/// </summary>
public class StatusAilmentBlockSlip : StatusAilmentBlock
{
    // 滑っているブロック上で耐えれる時間
	public float withstandTime = 0;

    // 疲労状態で滑っているブロック上で耐えれる時間
    public float fatigueWithstandTime = 0;

    /// <summary>
    /// The default is half of the project gravity's y, read when the component is created, unless
    /// it is overridden in the inspector.
    /// </summary>
    public float gravity = Physics.gravity.y * 0.5f;

    public float power = 5;

    public float fatiguePower = 5;

    // 一時変数
    private float tmpGravity;
    private float tmpPower;
    private float tmpWithstandTime;
    private float tmpFatiguePower;
    private float tmpFatigueWithstandTime;

    protected override void Begin(Girl girl)
    {
        // 変更前の値を控える
        tmpGravity = girl.gravity;
        tmpPower = girl.power;
        tmpWithstandTime = girl.withstandTime;
        tmpFatiguePower = girl.fatiguePower;
        tmpFatigueWithstandTime = girl.fatigueWithstandTime;
        // 変更
        girl.gravity = gravity;
        girl.power = power;
        girl.withstandTime = withstandTime;
        girl.fatiguePower = fatiguePower;
        girl.fatigueWithstandTime = fatigueWithstandTime;
    }

    protected override void End(Girl girl)
    {
        // 元に戻す
        girl.gravity = tmpGravity;
        girl.power = tmpPower;
        girl.withstandTime = tmpWithstandTime;
        girl.fatiguePower = tmpFatiguePower;
        girl.fatigueWithstandTime = tmpFatigueWithstandTime;
    }
}
