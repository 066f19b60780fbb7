using UnityEngine;

// Turns the object around its Y axis to an angle over a time (a card flip)
public class FlipAction : MonoBehaviour
{
    public float duration = 0.5f;
    public float angleY = 90;
    // true: angleY is added to the angle at the start
    public bool relative = false;
    // true: runs on real time, also while the game is paused
    public bool ignoreTimeScale = false;

    float fromY;
    float toY;
    float elapsed = 0;
    bool started = false;

    public void SetFlipInfo(float duration, float angleY, bool relative, bool ignoreTimeScale)
    {
        this.duration = duration;
        this.angleY = angleY;
        this.relative = relative;
        this.ignoreTimeScale = ignoreTimeScale;
        started = false;
    }

    void Update()
    {
        if (!started)
        {
            started = true;
            elapsed = 0;
            fromY = transform.localEulerAngles.y;
            toY = relative ? fromY + angleY : angleY;
        }
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        SetAngle(duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1);
    }

    void OnDestroy()
    {
        // Removed before the end: finish the turn
        if (started)
        {
            SetAngle(1);
        }
    }

    void SetAngle(float t)
    {
        Vector3 euler = transform.localEulerAngles;
        euler.y = relative ? fromY + (toY - fromY) * t : Mathf.LerpAngle(fromY, toY, t);
        transform.localEulerAngles = euler;
    }
}
