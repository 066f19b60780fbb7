/*
 * Drives the stage-select screen. Start unlocks the stage buttons up to the highest stage reached,
 * and Awake shows a banner ad when config allows it. Stage 1 and 2 clicks store the chosen stage
 * in UIUserDatasMgr and load LevelPanel, while stages 3 and 4 and the locked stage 2 only open
 * reminder panels. Other handlers return to StartScene or open settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectStage : MonoBehaviour
{
    GameObject canvas;
    /// <summary>
    /// Highest stage reached, read from UIUserDatasMgr in Start.
    /// </summary>
    int currentLastestStage;
    // Use this for initialization
    void Start()
    {
            // All six lookups use Transform.Find, which also finds inactive children, so locked
            // buttons can be found before they are activated.
            canvas = GameObject.Find("Canvas");
            GameObject selectPanel = canvas.transform.Find("MiddlePanel").gameObject;
            GameObject stageButton2 = selectPanel.transform.Find("StageButton2").gameObject;
            GameObject stageButton3 = selectPanel.transform.Find("StageButton3").gameObject;
            GameObject stageButton4 = selectPanel.transform.Find("StageButton4").gameObject;
            GameObject stageButtonImage2 = selectPanel.transform.Find("StageButtonImage2").gameObject;
            GameObject stageButtonImage3 = selectPanel.transform.Find("StageButtonImage3").gameObject;
            GameObject stageButtonImage4 = selectPanel.transform.Find("StageButtonImage4").gameObject;
            currentLastestStage = UIUserDatasMgr.getMaxStage();
            // Each case unlocks every stage up to its value; for example, 3 shows buttons 2 and 3
            // and hides their placeholder images. A value of 1, or one outside 1 to 4, leaves
            // everything as set in the scene.
            switch (currentLastestStage)
            {
                case 1:
                    break;
                case 2:
                    stageButton2.SetActive(true);
                    stageButtonImage2.SetActive(false);
                    break;
                case 3:
                    stageButton2.SetActive(true);
                    stageButton3.SetActive(true);
                    stageButtonImage2.SetActive(false);
                    stageButtonImage3.SetActive(false);
                    break;
                case 4:
                    stageButton2.SetActive(true);
                    stageButton3.SetActive(true);
                    stageButton4.SetActive(true);
                    stageButtonImage2.SetActive(false);
                    stageButtonImage3.SetActive(false);
                    stageButtonImage4.SetActive(false);
                    break;
            }
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnMouseDown()
    {
	}
    /// <summary>
    /// Awake runs before Start, so the banner request goes out as the scene loads, with its token
    /// built from ad id 1.
    /// </summary>
    void Awake()
    {
        if (SaGameConfig.IsBanner())
        {
            string token = DGSta.GetToken(1);
            SaStaRecord.ShowAD(true, false, token, SaStaBannerTracker.Banner);
        }
    }
    public void nextScenePanel()
    {
        SaUIMgr.Current.PlayButtonSound();
		// NextLevel tells LevelPanel how to open; the caller must already have set Stage.
		UIUserDatasMgr.SetLevelPanelType (LevelPanelType.NextLevel);
        SceneManager.LoadScene("LevelPanel");
    }

    public void clickSelectStage1()
    {
        UIUserDatasMgr.GetInstance().Stage = 1;
        nextScenePanel();
    }
    public void clickSelectStage2()
    {
        UIUserDatasMgr.GetInstance().Stage = 2;
        nextScenePanel();
    }
    public void clickSelectStage3()
    {
        SaUIMgr.Current.PlayButtonSound();
        // The stored stage changes to 3 even though only the reminder panel opens and no scene is
        // loaded.
        UIUserDatasMgr.GetInstance().Stage = 3;
        showRemindCommingPanel();
    }
    public void clickSelectStage4()
    {
        SaUIMgr.Current.PlayButtonSound();
        UIUserDatasMgr.GetInstance().Stage = 4; ;
        showRemindCommingPanel();
    }
    /// <summary>
    /// Handler for the locked stage 2 image; it opens the plain reminder panel, not the one for
    /// stages 3 and 4.
    /// </summary>
    public void clickUnStage2()
    {
        SaUIMgr.Current.PlayButtonSound();
        showRemindPanel();
    }

    public void preSceneClick()
    {
        SaUIMgr.Current.PlayButtonSound();
        SceneManager.LoadScene("StartScene");
    }

    public void showRemindPanel()
    {
        SaUIMgr.Current.PlayPoPSound();
        // canvas is assigned in Start, so these panel handlers depend on Start having run.
        GameObject RemindPanel = canvas.transform.Find("RemindPanel").gameObject;
        RemindPanel.SetActive(true);
    }
    public void showRemindCommingPanel()
    {
        SaUIMgr.Current.PlayPoPSound();
        GameObject RemindPanel = canvas.transform.Find("RemindCommingPanel").gameObject;
        RemindPanel.SetActive(true);
    }
    public void closeRemindPanel()
    {
        SaUIMgr.Current.PlayCloseSound();
        GameObject RemindPanel = canvas.transform.Find("RemindPanel").gameObject;
        RemindPanel.SetActive(false);
    }
    public void closeCommingRemindPanel()
    {
        SaUIMgr.Current.PlayCloseSound();
        GameObject RemindPanel = canvas.transform.Find("RemindCommingPanel").gameObject;
        RemindPanel.SetActive(false);
    }
    public void settingPanel()
    {
        SaUIMgr.Current.PlayButtonSound();
        SaUIMgr.Current.SettingStopAndSettingsPanel(false);

    }
}
