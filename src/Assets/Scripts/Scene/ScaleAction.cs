using UnityEngine;

// Pulses the object's scale ("breathing" button): each pulse grows it to scale times its
// own size in time seconds. times: pulses left, -1 forever, 0 stopped at its own size.
public class ScaleAction : MonoBehaviour
{
    public float scale = 1.1f;
    public float time = 0.5f;
    public int times = -1;
    // true: each pulse also shrinks back over time seconds; false: it snaps back
    public bool yoyo = true;

    Vector3 baseScale;
    float elapsed = 0;

    void Awake()
    {
        baseScale = transform.localScale;
    }

    public void SetScaleInfo(float scale, float time, int times, bool yoyo)
    {
        this.scale = scale;
        this.time = time;
        this.times = times;
        this.yoyo = yoyo;
        elapsed = 0;
        transform.localScale = baseScale;
    }

    void Update()
    {
        // Put back to its own size once, and only if it was left mid-pulse.
        if (times == 0)
        {
            if (elapsed > 0)
            {
                elapsed = 0;
                transform.localScale = baseScale;
            }
            return;
        }

        // With yoyo, one pulse is the grow and the shrink, so it lasts 2 * time.
        float pulse = yoyo ? time * 2 : time;
        elapsed += Time.deltaTime;
        if (elapsed >= pulse)
        {
            elapsed -= pulse;
            if (times > 0)
            {
                times--;
            }
        }

        // t runs from 0 to 1 while growing and from 1 to 2 while shrinking, and the shrink is
        // folded back as 2 - t. Example: time 0.5 with yoyo, elapsed 0.75 gives t 1.5, then 0.5:
        // halfway back. A time of 0 holds the full scale.
        float t = time > 0 ? Mathf.Min(elapsed, pulse) / time : 1;
        if (t > 1)
        {
            t = 2 - t;
        }
        transform.localScale = baseScale * Mathf.Lerp(1, scale, t);
    }
}
