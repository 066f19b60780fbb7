/*
 * Shakes the object sideways around its resting position for shakeTime seconds, with a swing that
 * fades to zero. Calling again mid-shake restarts the timer but keeps the first resting position.
 */
using UnityEngine;

// Shakes a HUD item (the move/time counter, a task icon) for a moment.
public class TimeAndCollectShakeCtrl : MonoBehaviour
{
    public float shakeTime = 0.3f;
    public float shakeRange = 6f;

    private float leftTime = 0f;
    private Vector3 basePos;

    public void PlayShakeAnimation()
    {
        if (leftTime <= 0f)
        {
            basePos = transform.localPosition;
        }
        leftTime = shakeTime;
    }

    void Update()
    {
        if (leftTime <= 0f)
        {
            return;
        }
        leftTime -= Time.deltaTime;
        if (leftTime <= 0f)
        {
            transform.localPosition = basePos;
            return;
        }
        // The swing fades linearly: with the defaults, at 0.15 seconds left it reaches at most 3
        // units.
        float x = Mathf.Sin(leftTime * 60f) * shakeRange * (leftTime / shakeTime);
        transform.localPosition = new Vector3(basePos.x + x, basePos.y, basePos.z);
    }
}
