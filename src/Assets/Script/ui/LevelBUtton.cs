/*
 * Shows "Level n" on a button and, on click, stores the global level index as (Stage − 1) × 40 + n
 * before loading the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelBUtton : MonoBehaviour
{
    public Text levelText;

    private int bIndex;

    public void setButtonIndex(int id)
    {
        bIndex = id;
        levelText.GetComponent<Text>().text = "Level " + bIndex.ToString();
    }

    public void onClickButton()
    {
        // For example, Stage 2 and button 3 give 43.
        GGlobeVarible.Instance.levelIndex = (UIUserDatasMgr.GetInstance().Stage - 1) * 40 + bIndex;
        UIUserDatasMgr.GetInstance().Level = bIndex;
        SceneManager.LoadScene("LoadingScene");
    }
}
