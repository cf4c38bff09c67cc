/*
 * Base for trigger blocks that apply an effect to a Girl on entry and undo it on exit; subclasses
 * override Begin and End.
 */
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// プレイヤーに状態異常を与えるブロックの処理たち
/// </summary>
public abstract class StatusAilmentBlock : MonoBehaviour
{
    private bool enable = false;

    void OnTriggerEnter(Collider collider)
    {
        // Further entries are ignored until some collider exits. Any exit resets the flag and
        // calls End when a Girl is found on that collider.
        if (enable)
            return;
        
        enable = true;
        collider.transform.FindComponent<Girl>(girl => Begin(girl));
    }

    void OnTriggerExit(Collider collider)
    {
        enable = false;
        collider.transform.FindComponent<Girl>(girl => End(girl));
    }

    // 状態異常にする
    protected virtual void Begin(Girl girl)
    {
    }

    // 状態異常解除
    protected virtual void End(Girl girl)
    {
    }
}
