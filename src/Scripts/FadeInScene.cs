using UnityEngine;
using System.Collections;

public class FadeInScene : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 场景图片淡入
    /// </summary>
    public void FadeIn()
    {
        // Fades to full opacity over 10 seconds, starting immediately, and runs once.
        Hashtable param = new Hashtable();
        param.Add("alpha", 1);
        param.Add("time", 10f);
        param.Add("delay", 0);
        param.Add("easeType", iTween.EaseType.easeInOutExpo);
        param.Add("loopType", "none");

        iTween.FadeTo(this.gameObject, param);

    }
    /// <summary>
    /// 场景图片淡出
    /// </summary>
    public void FadeOut()
    {

    }

}
