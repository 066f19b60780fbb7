/*
 * Shrinks the logo from three times its size to its set scale over 0.6 seconds. When the tween
 * finishes, its oncomplete calls OnLogoAniDone, which turns on the logo particle object.
 */
using UnityEngine;

public class LogoAni : MonoBehaviour {

    public Transform transLogoParticle;
    void Start() {
        var to = transform.localScale;
        transform.localScale = new Vector3(3, 3, 3);
                iTween.ScaleTo(gameObject, iTween.Hash("scale", to, "time", 0.6f, "islocal", true, "easeType", "easeOutCubic", "oncomplete", "OnLogoAniDone", "loopType", "none"));
    }

    void OnLogoAniDone()
    {
        transLogoParticle.gameObject.SetActive(true);
    }
}
