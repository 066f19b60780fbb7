/*
 * Grows the object from zero to its set scale over 0.6 seconds when it starts, provided the object
 * itself is active.
 */
using UnityEngine;

public class MoreAni : MonoBehaviour {

    void Start() {
        if (gameObject.activeSelf)
        {
            var to = transform.localScale;
            transform.localScale = Vector3.zero;
            iTween.ScaleTo(gameObject, iTween.Hash("scale", to, "time", 0.6f, "islocal", true, "easeType", "easeInOutCubic", "loopType", "none"));
        }
    }
}
