/*
 * Status ailment that brings in a camera distortion filter and a separate audio mix. Initialize
 * enables the filter and starts two coroutines that ease its Distortion and Length toward the
 * configured targets. It also moves to confusionSnapshot over one second and reroutes the
 * background music group. Destruct runs the same ramps toward zero and returns to defaultSnapshot.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

public class Confusion : StatusAilment
{
    public CameraFilterPack_Distortion_Dream2 cameraFilter;
    public AudioMixerGroup confusionMixerGroup;

    public AudioMixerSnapshot defaultSnapshot;
    public AudioMixerSnapshot confusionSnapshot;

    public float distortion = 30;
    public float length = 0.5f;

    protected override void Initialize()
    {
        cameraFilter.enabled = true;
        StartCoroutine(LerpTargetDistortion(distortion));
        StartCoroutine(LerpTargetLength(length));

        confusionSnapshot.TransitionTo(1f);
        SoundManager.Instance.ChangeBGMAudioMixerGroup(confusionMixerGroup);
    }

    protected override void Destruct()
    {
        StartCoroutine(Disable());

        defaultSnapshot.TransitionTo(1f);
    }

    /// <summary>
    /// Both ramps start in the same frame and advance by the same smoothDeltaTime, so waiting on
    /// the distortion ramp also covers Length. Only then are the filter disabled and the music
    /// group reset.
    /// </summary>
    private IEnumerator Disable()
    {
        Coroutine c = StartCoroutine(LerpTargetDistortion(0));
        StartCoroutine(LerpTargetLength(0));
        yield return c;
        cameraFilter.enabled = false;

        SoundManager.Instance.ResetBGMAudioMixerGroup();
    }

    private IEnumerator LerpTargetDistortion(float to)
    {
        float from = cameraFilter.Distortion;

        float t = 0;
        while (t < 1)
        {
            // t grows by roughly one per second, so each ramp lasts about a second. Mathf.Lerp
            // clamps t, so a last step past 1 still lands exactly on the target value.
            t += Time.smoothDeltaTime;
            cameraFilter.Distortion = Mathf.Lerp(from, to, t);
            yield return null;
        }
    }

    private IEnumerator LerpTargetLength(float to)
    {
        float from = cameraFilter.Length;

        float t = 0;
        while (t < 1)
        {
            t += Time.smoothDeltaTime;
            cameraFilter.Length = Mathf.Lerp(from, to, t);
            yield return null;
        }
    }
}
