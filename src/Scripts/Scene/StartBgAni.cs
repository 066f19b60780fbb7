/*
 * Grows the background from zero to its set scale over 0.6 seconds after a 0.1-second delay,
 * easing out.
 */
using UnityEngine;

public class StartBgAni : MonoBehaviour {

    void Start() {
        var to = transform.localScale;
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", to, "time", 0.6f, "islocal", true, "delay", 0.1f, "easeType", "easeOutCubic", "loopType", "none"));
    }

    void OnStartBgAniDone()
    {
    }
}
