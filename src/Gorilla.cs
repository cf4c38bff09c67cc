/*
 * Sets a gorilla's Animator parameters and plays sound effects that animation events request, but
 * only while the gorilla is inside a height band.
 */
using UnityEngine;

public class Gorilla : MonoBehaviour
{
    Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Initialize(int level)
    {
        animator.SetInteger("Level", level);
    }

    public void ClimbAnim(bool enable)
    {
        animator.SetBool("Climb", enable);
    }

    /// <summary>アニメーションイベントから呼ばれる</summary>
    public void OnPlaySE(string filename)
    {
        // This simplifies to y < -10.68 or y > 0.68, so sounds play only between those heights,
        // inclusive.
        if (transform.position.y < -0.68f - 5f * 2 || 0.68f + 5f < transform.position.y + 5f)
        {
            return;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE($"Sounds/SE/{filename}");
    }
}
