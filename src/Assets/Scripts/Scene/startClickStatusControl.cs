using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Enables the start button after the intro plays. getClickStatus removes the start button's
/// Animator, stops the more button's Animator, resets the start button's scale and shortly
/// afterwards adds a looping ScaleAction. stopAnimation stops the privacy button and logo
/// Animators.
/// </summary>
public class startClickStatusControl : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    IEnumerator doBreathAni()
    {
        // Unity removes the Animator only at the end of the frame, so this short wait lets that
        // happen before ScaleAction starts changing the scale.
        yield return new WaitForSeconds(0.1f);
        GameObject canvas = GameObject.Find("Canvas/bg").gameObject;
        GameObject startObj = canvas.transform.Find("MiddlePanel/startButton").gameObject;//挂接方法的button对象。
        ScaleAction scaleAc = startObj.AddComponent<ScaleAction>();
        scaleAc.SetScaleInfo(1.2f, 0.68f,-1,true);

    }
    public void getClickStatus()
    {
        GameObject canvas = GameObject.Find("Canvas/bg").gameObject;

        GameObject startButtonObj = canvas.transform.Find("MiddlePanel/startButton").gameObject;
        Destroy(startButtonObj.GetComponent<Animator>());
        GameObject moreButtonObj = canvas.transform.Find("BottomPanel/moreButton").gameObject;
        moreButtonObj.GetComponent<Animator>().enabled = false;
		startButtonObj.GetComponent<Button>().interactable = true;
		// The scale is set back to 0.64, which is the starting point for the breathing animation.
		startButtonObj.transform.localScale = new Vector3 (0.64f, 0.64f, 0.64f);
        StartCoroutine(doBreathAni());
    }

    public void stopAnimation()
    {
        GameObject canvas = GameObject.Find("Canvas/bg").gameObject;
        GameObject privacyButtonObj = canvas.transform.Find("BottomPanel/privacyButton").gameObject;
        privacyButtonObj.GetComponent<Animator>().enabled = false;
        GameObject logoImageObj = canvas.transform.Find("MiddlePanel/startBgImage").gameObject;
        logoImageObj.GetComponent<Animator>().enabled = false;

    }
}
