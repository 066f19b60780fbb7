/*
 * Makes the start button pulse by ping-ponging its scale between its set size and 0.03 larger on
 * each axis, taking 1.2 seconds each way.
 */
using UnityEngine;
using Platform;

public class StartButtonAni : MonoBehaviour {

    void Start() {
        var scale = transform.localScale;
        scale += new Vector3(0.03f, 0.03f, 0.03f);
        iTween.ScaleTo(gameObject, iTween.Hash("id", "startButton", "islocal", true, "scale", scale, "time", 1.2f, "easeType", "linear", "loopType", "pingpong"));
    }
}
