using UnityEngine;

public class startSceneBrethAnimationCallBack : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Both handlers are empty; calling them has no effect.
    /// </summary>
    public void playLogoBreathAnimation()
    {

    }
    public void playStartButtonBreathAnimation()
    {
    }
}
