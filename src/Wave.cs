/*
 * Status ailment that enables a horizontal wave camera filter, eases its Length from the current
 * value to length over about a second and fades to waveSnapshot. Destruct fades back to
 * defaultSnapshot and eases Length to zero before disabling the filter.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

public class Wave : StatusAilment
{
    public CameraFilterPack_Distortion_Wave_Horizontal cameraFilter;

    public AudioMixerSnapshot defaultSnapshot;
    public AudioMixerSnapshot waveSnapshot;

    public float length = 10;

    protected override void Initialize()
    {
        cameraFilter.enabled = true;
        StartCoroutine(LerpTargetLength(length));

        waveSnapshot.TransitionTo(1f);
    }

    protected override void Destruct()
    {
        StartCoroutine(Disable());

        defaultSnapshot.TransitionTo(1f);
    }

    private IEnumerator Disable()
    {
        Coroutine c = StartCoroutine(LerpTargetLength(0));
        // Waiting on the ramp keeps the filter enabled until Length has reached zero.
        yield return c;
        cameraFilter.enabled = false;
    }

    private IEnumerator LerpTargetLength(float to)
    {
        float from = cameraFilter.Length;

        float t = 0;
        while (t < 1)
        {
            // t rises by about one per second, and Mathf.Lerp clamps it, so a final step past 1
            // still lands on the target.
            t += Time.smoothDeltaTime;
            cameraFilter.Length = Mathf.Lerp(from, to, t);
            yield return null;
        }
    }
}
