/*
 * Shows the current heart count and, when no hearts are left, a mm:ss countdown to the next one.
 * Both are refreshed every second, and the count is also refreshed whenever SaUIMgr raises
 * refreshUI for hearts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 体力显示逻辑
/// </summary>
public class Heart : MonoBehaviour
{
    public Text heart;

    public Text heartTime;
    public Text Times;
    float timer;
    // Use this for initialization
    void Start()
    {
        this.RefreshHearts(RefreshUIType.Hearts, 0);
        RefreshHeartTime();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // Polling once a second keeps the countdown moving even when no refreshUI event arrives.
        if (timer >= 1)
        {
            timer = 0;
            this.RefreshHearts(RefreshUIType.Hearts, 0);
            this.RefreshHeartTime();
        }
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled display from receiving
        // refreshUI. If SaUIMgr.Current is null, neither step happens.
        if (null != SaUIMgr.Current)
        {
            SaUIMgr.Current.refreshUI += this.RefreshHearts;
        }
    }

    void OnDisable()
    {
        if (null != SaUIMgr.Current)
        {
            SaUIMgr.Current.refreshUI -= this.RefreshHearts;
        }
    }

    private void RefreshHearts(RefreshUIType uiType, int add = 0)
    {
        if (uiType == RefreshUIType.Hearts)
        {
            this.heart.text = SaGameData.ShareInstance.Hearts.ToString();
        }
    }

    private void RefreshHeartTime()
    {
        int heartNum = SaGameData.ShareInstance.Hearts;
        if (heartNum > 0)
        {
            // While hearts remain, the count moves to the countdown text's position and the
            // countdown text is cleared.
            heart.transform.localPosition = heartTime.transform.localPosition;
            heartTime.text = string.Empty;
        }
        else
        {
            int countSecond = SaRecovery.Current.GetCountDown();
            // For example, 125 seconds gives 125 / 60 = 2 and 125 % 60 = 5, shown as 02:05.
            string countMin = string.Format("{0:D2}", Mathf.FloorToInt(countSecond) / 60);
            string countSec = string.Format("{0:D2}", Mathf.FloorToInt(countSecond) % 60);
            this.heartTime.text = countMin + ":" + countSec;
        }
    }
}
