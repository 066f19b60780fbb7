/*
 * Controls the start screen. It hides the banner on Awake, shows or hides the More button
 * according to DDJni.HasMore, and recenters the privacy button when More is hidden. It also routes
 * taps: the start tap sends first-time players through initial data setup to LoadingScene and
 * everyone else to SelectStageScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Platform;

/// <summary>
/// Start场景的主控制脚本\
/// </summary>
public class StartScene : MonoBehaviour
{
    public RectTransform transMore;
    public RectTransform transPrivacy;
    float timer;
    /// <summary>
    /// The privacy button's position as set in the scene, restored when More is shown.
    /// </summary>
    Vector2 originalPrivacy;
    private void Awake()
    {
        SaStaRecord.ShowAD(false, false, string.Empty, SaStaBannerTracker.Banner);
    }

    void Start()
    {
        originalPrivacy = transPrivacy.anchoredPosition;
        showMoreOrNot();
    }

    void Update() {
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            timer = 0;
            // The check repeats once a second only while More is hidden, so More can appear later,
            // but once shown this loop does not hide it again.
            if (!transMore.gameObject.activeSelf)
            {
                showMoreOrNot();
            }
        }
    }

    //隐藏或显示更多按钮
    public void showMoreOrNot()
    {
        if (!DDJni.HasMore())
        {
            if (transMore.gameObject.activeSelf)
            {
                transMore.gameObject.SetActive(false);
                // Keeps the vertical position and sets x to 0, centering the button on its anchor.
                transPrivacy.anchoredPosition = new Vector2(0, originalPrivacy.y);
            }
        }
        else {
            if (!transMore.gameObject.activeSelf)
            {
                transMore.gameObject.SetActive(true);
                transPrivacy.anchoredPosition = originalPrivacy;
            }
        }
        
    }

    //点击更多按钮
    public void onMore()
    {
        SaUIMgr.Current.PlayButtonSound();
        DDJni.ShowMore(string.Empty);
    }

    public void onPrivacy()
    {
        SaUIMgr.Current.PlayButtonSound();
        DDJni.ShowPrivacyPolicy();
    }

    public void onStartPanel()
    {
        SaUIMgr.Current.PlayButtonSound();
        // Setting the play count to 1 keeps this branch from running again while that count is
        // kept. The branch resets level and stage to 1 and sets hearts to five fewer than now.
        if (UIUserDatasMgr.getPlayGameTimes() == 0)//首次进入游戏
        {
            UIUserDatasMgr.setPlayGameTimes(1);
            UIDatasMgr.GetInstance().GetAllPotion();
            UIUserDatasMgr.GetInstance().Level = 1;
			UIUserDatasMgr.GetInstance().Stage = 1;
            UIUserDatasMgr.SetHeart(SaGameData.ShareInstance.Hearts-5, true);
            SceneManager.LoadScene("LoadingScene");
        }
        else
        {
            SceneManager.LoadScene("SelectStageScene");
        }
    }
    public void onRestart() {
        // Clears every PlayerPrefs key, including keyAudio and keyStep.
        PlayerPrefs.DeleteAll();
    }
}
