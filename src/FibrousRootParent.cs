/*
 * Runs a looping show/hide cycle for a collidable obstacle whose durations come from the subclass.
 * WaitDisable waits the hidden time, enables the collider and plays the appear animation. The end
 * of that animation starts WaitEnable, which waits the shown time and plays the retract animation.
 * The end of the retract animation disables the collider and starts WaitDisable again. The
 * coroutine field holds the latest wait so ImmidiateEnable can stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public abstract class FibrousRootParent : MonoBehaviour
{
    [Header("最小サイズ")]
    public float randomScaleMin = 0.8f;

    [Header("最大サイズ")]
    public float randomScaleMax = 1.5f;

    [Header("最大左ズラし")]
    [Range(-0.2f, 0f)]
    public float randomPositionLeft = -0.1f;

    [Header("最大右ズラし")]
    [Range(0f, 0.2f)]
    public float randomPositionRight = 0.1f;

    string animationNameEnable = "bound";
    string animationNameDisable = "down";

    Script_SpriteStudio_Root animationObject;
    Collider thisCollider;
    Coroutine coroutine;

    void Awake()
    {
        transform.FindChildrensComponent<Script_SpriteStudio_Root>((Script_SpriteStudio_Root c) => animationObject = c);
        thisCollider = GetComponent<Collider>();
        transform.SetLocalScale(Random.Range(randomScaleMin, randomScaleMax));
        // The left bound is pulled 0.02 toward zero but capped at 0, so with the defaults the x
        // shift lies in [-0.08, 0.1].
        transform.AddPositionX(Random.Range(Mathf.Min(randomPositionLeft + 0.02f, 0f), randomPositionRight));
        animationObject.transform.parent.AddPositionZ(2);
    }

    void Start()
    {
        animationObject.AnimationPlay("hair_none", 1);
        coroutine = StartCoroutine(WaitDisable(FirstOffsetTime()));
        // The stage suffix is added after the first wait starts; the names are only read once that
        // wait ends.
        animationNameEnable += GameManager.Instance.StageData.radishSpriteData.fibrousRootAnimationNameSuffix;
        animationNameDisable += GameManager.Instance.StageData.radishSpriteData.fibrousRootAnimationNameSuffix;
    }

    IEnumerator WaitDisable(float interval)
    {
        yield return new WaitForSeconds(interval);
        thisCollider.enabled = true;
        if (GameManager.Instance.GameState >= GameState.Main && GameManager.Instance.GameState < GameState.GoalEnding)
        {
            // The sound plays only while the root's world y lies within the camera's orthographic
            // half-height of zero.
            if (-Camera.main.orthographicSize <= transform.position.y && transform.position.y <= Camera.main.orthographicSize)
            {
                SoundManager.Instance.PlaySE("Sounds/SE/se_hairAppear");
            }
        }
        animationObject.AnimationPlay(animationNameEnable, 1, () => coroutine = StartCoroutine(WaitEnable(NextEnableTime())));
    }

    IEnumerator WaitEnable(float interval)
    {
        yield return new WaitForSeconds(interval);
        animationObject.AnimationPlay(animationNameDisable, 1, () =>
        {
            thisCollider.enabled = false;
            coroutine = StartCoroutine(WaitDisable(NextDisableTime()));
        });
    }

    public void ImmidiateEnable()
    {
        StopCoroutine(coroutine);
        coroutine = StartCoroutine(WaitDisable(0));
    }

    protected abstract float FirstOffsetTime();
    protected abstract float NextDisableTime();
    protected abstract float NextEnableTime();
}
