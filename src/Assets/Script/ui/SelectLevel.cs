/*
 * Creates one LevelBUtton for each count returned by GetStageData.GetStageNum, laid out in a
 * two-column grid under levelPanel/content and numbered from 1. onClickButton repeats the
 * level-index rule used by LevelBUtton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectLevel : MonoBehaviour
{
    public GameObject levelButtonP;
    public Transform content;

    const float leftX = -100f;
    const float topY = 3680f;
    const float offsetX = 200;
    const float offsetY = 80;

    void Start()
    {
        Transform tContent = transform.Find("levelPanel/content");
        for (int i = 0; i < GetStageData.GetStageNum(); i++)
        {
            GameObject ui = GameObject.Instantiate(levelButtonP);
            ui.name = "button"  + i;
            ui.transform.localPosition = GetButtonPos(i);
            // Because SetParent is called with false, the localPosition set above is kept relative
            // to the content panel.
            ui.transform.SetParent(tContent,false);
            ui.GetComponent<LevelBUtton>().setButtonIndex(i + 1);
        }
    }

    /// <summary>
    /// Even indices sit at x −100 and odd ones at 100, with rows 80 apart going down from 3680. For
    /// example, button 5 lands at (100, 3520).
    /// </summary>
    private Vector3 GetButtonPos(int no)
    {
        float x = leftX + offsetX * (no % 2);
        float y = topY - offsetY * (no / 2);
        return new Vector3(x, y, 0f);
    }

    public void onClickButton(int id)
    {
        GGlobeVarible.Instance.levelIndex = (UIUserDatasMgr.GetInstance().Stage - 1) * 40 + id;
        UIUserDatasMgr.GetInstance().Level = id;
        SceneManager.LoadScene("LoadingScene");
    }



    void Update()
    {

    }
}
