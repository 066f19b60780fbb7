/*
 * Makes the object pulse and spin with iTween. Start begins a looping 0.5 s local z rotation to
 * 270 degrees and a grow to 1.2 times the starting scale. Each scale tween's oncomplete starts the
 * opposite one, alternating between 1.2 and 0.8 times for as long as the object lives.
 */
using UnityEngine;
using System.Collections;

public class baoXiangGuangAnimation : MonoBehaviour
{
    float startScale = 1;

    float time = 0.5f;

	void Start ()
    {
        // Only the x scale is read. It is applied to both x and y, and z is forced to 1; e.g. a
        // start of 2 pulses between 2.4 and 1.6.
        startScale = transform.localScale.x;

        // The first grow uses easeOutElastic; every later tween uses easeOutCubic.
        Vector3 bigScale = new Vector3(startScale * 1.2f, startScale * 1.2f, 1);

        // oncompletetarget is this object, so iTween looks up the callback by name on it.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", bigScale,
                                               "time", time,
                                               "easeType", "easeOutElastic",
                                               "loopType", "none",
                                               "oncomplete", "scaleToBigCallback",
                                               "oncompletetarget", gameObject));

        Hashtable rotateArgs = new Hashtable();
        rotateArgs.Add("rotation", new Vector3(0,0,270));
        rotateArgs.Add("islocal", true);
        rotateArgs.Add("time", 0.5f);
        rotateArgs.Add("easeType", iTween.EaseType.linear);
        rotateArgs.Add("loopType", iTween.LoopType.loop);
        iTween.RotateTo(gameObject, rotateArgs);
	}

    void scaleToBigCallback()
    {
        Vector3 smallScale = new Vector3(startScale * 0.8f, startScale * 0.8f, 1);

        iTween.ScaleTo(gameObject, iTween.Hash("scale", smallScale,
             "time", time,
             "easeType", "easeOutCubic",
             "loopType", "none",
             "oncomplete", "scaleToSmallCallback",
             "oncompletetarget", gameObject));
    }

    void scaleToSmallCallback()
    {
        Vector3 bigScale = new Vector3(startScale * 1.2f, startScale * 1.2f, 1);

        iTween.ScaleTo(gameObject, iTween.Hash("scale", bigScale,
             "time", time,
             "easeType", "easeOutCubic",
             "loopType", "none",
             "oncomplete", "scaleToBigCallback",
             "oncompletetarget", gameObject));
    }

	void Update ()
    {

	}

    void lineAnimation()
    {
    }
}
