/*
 * Keeps a static reference to the scene's instance, set in Awake and cleared in OnDestroy, so
 * other code reads taskSprite through LevelInfo.
 */
using UnityEngine;

public class StageData : MonoBehaviour
{
    public Sprite[] taskSprite;
    //获取脚本实例
    public static StageData LevelInfo
    {
        get
        {
            return stageInfo;
        }
    }

    static StageData stageInfo = null;

    // Use this for initialization
    void Awake()
    {
        //这个实例化很重要，如没有实例化本类则不能获取到本类

       
        stageInfo = this;
    }

    //销毁该脚本实例
    void OnDestroy()
    {
        stageInfo = null;
    }

}
