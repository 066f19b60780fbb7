/*
 * A pause dialog that fills a task row when it opens, then either resumes play or ends the level.
 * Each task slot shows the stage's task picture and "collected/needed", where the collected count
 * comes from getNum. Resuming restores Time.timeScale, then after a short Invoke delay clears
 * MgrGame's pause flag and destroys the dialog. For timed tasks that are still under the limit, it
 * also schedules a countdown restart. Ending the level records the consumption, the level end and
 * a loss, restores timeScale, stores the end-panel type and loads the LevelPanel scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class AskContinuePanel : SaDialog
{
    public GameObject TaskBack;
    public Succeed continueCallFun;//关闭广告触发的回去函数
    /// <summary>
    /// Read in step with the task lists, so slot i prints getNum[i] before the slash; for example,
    /// 3 collected of 10 needed shows "3/10".
    /// </summary>
    public int[] getNum;//任务的sprite

    // Use this for initialization
    protected void Start()
    {
        base.Start();
        initGameInfo();
        SaUIMgr.Current.PlayPoPSound(); 
    }
    void Update()
    {

    }
    public void ClosePanel()
    {
        SaUIMgr.Current.PlayCloseSound();
        BackToGame();
    }

    void BackToGame()
    {
        // Invoke runs on scaled time, so timeScale must be back at 1 before the delayed calls
        // below are scheduled, or they would not fire while the game is frozen.
        Time.timeScale = 1.0f;
        Invoke("CoutinueGame", 0.03f);

        // The countdown restarts only for time-counting tasks whose elapsed count is still below
        // the level's needSecond.
        if (MrgGameTask.Instance.isTimeCounter && MrgGameTask.Instance.totleCount < SaUIMgr.Current.lBaseData.needSecond)
        {
            Invoke("CoutinueTimeCount", 1.0f);
        }
    }
    void CoutinueTimeCount()
    {
        MrgGameTask.Instance.CountUpdate();
    }
    void CoutinueGame()
    {
        MgrGame.Instance.isGamePause = false;
        Destroy(this.gameObject);
    }
    public void onClickContinue()
    {
        SaUIMgr.Current.PlayButtonSound();
        BackToGame();
    }
    public void onClickGameOver()
    {
        // Reports one Hp consumption and a failed level end for the current level index, then
        // increments that index's loss counter in PlayerPrefs.
        DGSta.OnConsume(DGStaGameConsume.Hp, 1, GGlobeVarible.Instance.levelIndex);
        DGSta.OnLevelEnd(GGlobeVarible.Instance.levelIndex, false);
        UIUserDatasMgr.SetLevelLoseTimes(GGlobeVarible.Instance.levelIndex);

        SaUIMgr.Current.PlayButtonSound();
        SaUIMgr.Current.AudioChange(MgrGame.Instance.uiClip, null);
        // Time.timeScale is global and carries into the next scene, so it is reset here before the
        // scene changes.
        Time.timeScale = 1;
        Destroy(this.gameObject);
        {
            // LevelPanelType is stored in PlayerPrefs and read back by GetLevelPanelType after
            // LevelPanel loads.
            UIUserDatasMgr.SetLevelPanelType(LevelPanelType.lptEnd);
            SceneManager.LoadScene("LevelPanel");
        }         
    }
    void initGameInfo()
    {
        // Each stage holds 40 levels, so Stage 2 Level 5 gives index 5 + 1*40 = 45.
        int levelIndex = UIUserDatasMgr.GetInstance().Level + (UIUserDatasMgr.GetInstance().Stage - 1) * 40;
        List<Sprite> taskSprites = GetStageData.GetTaskPics(levelIndex, false);
        List<int> taskNums = GetStageData.GetTaskNeedNums(levelIndex, false);
        List<string> taskDescribe = GetStageData.GetTaskNameByStageId(levelIndex, false);
        // Slots at or beyond the task count are hidden; the sprite and count lists are read at the
        // same index as the descriptions.
        for (int i = 0; i < TaskBack.transform.childCount; i++)
        {
            if (i < taskDescribe.Count)
            {
                (TaskBack.transform.GetChild(i).Find("FruitIcon")).GetComponent<Image>().sprite = taskSprites[i];
                (TaskBack.transform.GetChild(i).Find("NumText")).GetComponent<ArtText>().text = getNum[i] + "/" + taskNums[i];
            }
            else
            {
                TaskBack.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        // Needs at least two child slots. With one task, the first icon moves to the midpoint, so
        // x values of -100 and 100 put it at 0.
        float centerX = (TaskBack.transform.GetChild(0).transform.localPosition.x + TaskBack.transform.GetChild(1).transform.localPosition.x) / 2;
        if (taskDescribe.Count < 2)
            TaskBack.transform.GetChild(0).transform.localPosition = new Vector3(centerX, TaskBack.transform.GetChild(0).transform.localPosition.y, 0);
    }

    public void PauseGame()
    {

    }
}
