/*
 * Drives two matching SpriteStudio rigs, normal and fat, and the Fat setter activates one and
 * hides the other. Plays with no callback go to both rigs so the hidden one stays in step. Plays
 * with a callback go only to the active rig so the callback fires once. Separate rigs handle the
 * goal roll and celebration, and the sunglasses swap edits the materials of both climbing rigs.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;
using UnityEngine;

public class GirlAnimation : MonoBehaviour
{
    public Script_SpriteStudio_Root climbAnimation;
    public Script_SpriteStudio_Root climbFatAnimation;
    public Script_SpriteStudio_Root rollAnimation;
    public Script_SpriteStudio_Root goalAnimation;
    public Texture2D sunglassesNoneTexture;
    public Texture2D sunglassesTexture;

    bool isFat;

    public bool Fat
    {
        set
        {
            climbAnimation.gameObject.SetActive(!value);
            climbFatAnimation.gameObject.SetActive(value);
            isFat = value;
        }
    }

    public void AnimationPlay(string animationName, int timesPlay = 0)
    {
        climbAnimation.AnimationPlay(animationName, timesPlay);
        climbFatAnimation.AnimationPlay(animationName, timesPlay);
    }

    public void LandAnimation()
    {
        climbAnimation.AnimationPlay("land", 1,
            () => climbAnimation.AnimationPlay("stand", -1));
        climbFatAnimation.AnimationPlay("land", 1,
            () => climbFatAnimation.AnimationPlay("stand", -1));
    }

    public void NextAnimation()
    {
        goalAnimation.AnimationPlay("jump_next", 1);
    }

    public void JumpAnimation()
    {
        goalAnimation.AnimationPlay("jump_glad", 1, () => goalAnimation.AnimationPlay("wait", -1));
    }

    public void AnimationPlay(string animationName, Action callback)
    {
        if (isFat)
        {
            climbFatAnimation.AnimationPlay(animationName, 1, callback);
        }
        else
        {
            climbAnimation.AnimationPlay(animationName, 1, callback);
        }
    }

    public void Goal(Action callback)
    {
        // The leave animation runs on the normal rig while the coroutine below already moves her;
        // its end swaps to the roll rig.
        climbAnimation.AnimationPlay("leave", 1, () => {
            climbAnimation.gameObject.SetActive(false);
            rollAnimation.gameObject.SetActive(true);
            SoundManager.Instance.PlaySE("Sounds/SE/se_clearKurukuru");
        });
        StartCoroutine(GoalAnimation(callback));
    }

    IEnumerator GoalAnimation(Action callback)
    {
        Vector3 fromPosition = transform.position;
        float lerp = 0;
        // lerp grows by frame time, so the arc lasts about one second; at lerp 0.5 she is halfway
        // to the radish top and raised by sin(π/2)·3 = 3 units.
        while (lerp < 1)
        {
            lerp += Time.smoothDeltaTime;
            var pos = Vector2.Lerp(fromPosition, RadishManager.Instance.RadishTopPosition, lerp);
            transform.position = pos.AddY(Mathf.Sin(Mathf.Lerp(0, Mathf.PI, lerp)) * 3);
            yield return null;
        }

        rollAnimation.gameObject.SetActive(false);


        SoundManager.Instance.PlaySE("Sounds/SE/se_clearSuta");

        // The callback runs before the goal rig appears; Girl uses it to enter GoalGround.
        callback();

        goalAnimation.gameObject.SetActive(true);
        goalAnimation.AnimationPlay("rest", 1, () => goalAnimation.AnimationPlay("wait", -1));
    }

    public void AddSunglasses()
    {
        ChangeTexture(sunglassesTexture);
    }

    public void RemoveSunglasses()
    {
        ChangeTexture(sunglassesNoneTexture);
    }

    void ChangeTexture(Texture2D texture)
    {
        int length = climbAnimation.TableMaterial.Length;
        for (int i = 0; i < length; i++)
        {
            // Materials are matched by the name of the no-sunglasses texture. Each match is
            // replaced by a copy that carries the new texture under the same name, so the match
            // still works when switching back and the source material stays unchanged.
            if (climbAnimation.TableMaterial[i].name.Contains(sunglassesNoneTexture.name))
            {
                var nextMaterial = new Material(climbAnimation.TableMaterial[i]);
                nextMaterial.name = climbAnimation.TableMaterial[i].name;
                nextMaterial.mainTexture = texture;
                climbAnimation.TableMaterial[i] = nextMaterial;
            }
        }

        length = climbFatAnimation.TableMaterial.Length;
        for (int i = 0; i < length; i++)
        {
            if (climbFatAnimation.TableMaterial[i].name.Contains(sunglassesNoneTexture.name))
            {
                var nextMaterial = new Material(climbFatAnimation.TableMaterial[i]);
                nextMaterial.name = climbFatAnimation.TableMaterial[i].name;
                nextMaterial.mainTexture = texture;
                climbFatAnimation.TableMaterial[i] = nextMaterial;
            }
        }
    }
}
