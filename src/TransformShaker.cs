/*
 * Shakes the transform vertically as a sine wave of shakeCount cycles. The amplitude fades
 * linearly from distanceY to 0 over shakeTime, and the transform is put back where it started.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Transformを細かく振動させるようの
/// </summary>
public class TransformShaker : MonoBehaviour
{
    private Vector3 position;
    private Coroutine shaking;

    public float shakeTime = 0.5f;
    public float distanceY = 1.0f;
    public int shakeCount = 3;

    public void Shake()
    {
        // A shake called mid-shake starts again from the rest position.
        if (shaking != null)
        {
            StopCoroutine(shaking);
            transform.position = position;
        }
        shaking = StartCoroutine(Lerp());
    }

    IEnumerator Lerp()
    {
        // The rest position is taken at each start; halfway through with 3 cycles, the angle is 3π
        // and the amplitude is half of distanceY.
        position = transform.position;
        for (float t = 0; t < 1f;)
        {
            // Mathf.Lerp clamps t, so an overshooting last frame still ends at amplitude 0 before
            // the final snap back.
            t += Time.smoothDeltaTime / shakeTime;
            float angle = Mathf.Lerp(0f, Mathf.PI * 2f * shakeCount, t);
            float currentDistanceY = Mathf.Lerp(distanceY, 0f, t);
            transform.SetPositionY(position.y + Mathf.Sin(angle) * currentDistanceY);
            yield return null;
        }
        transform.position = position;
        shaking = null;
    }
}
