/*
 * Grows the object from zero to its set scale over 0.6 seconds when it starts.
 */
using UnityEngine;

public class PrivacyAni : MonoBehaviour {

    void Start() {
        var to = transform.localScale;
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", to, "time", 0.6f, "islocal", true, "easeType", "easeInOutCubic", "loopType", "none"));
    }
}
