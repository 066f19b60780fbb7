using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen: starts the transition and takes the player into the level chosen by Stage/Level.
/// </summary>
public class LoadingScene : MonoBehaviour
{
    public GameObject cutScene;

    IEnumerator Start()
    {
        UIDatasMgr.GetInstance().GetAllPotion();
        GGlobeVarible.Instance.levelIndex = SaUIMgr.Current.GetCurLevelIndex();
        // the transition pauses at its event "1" until MgrGame resumes it in "game"
        GameObject scene = Instantiate(cutScene);
        scene.name = cutScene.name;
        DontDestroyOnLoad(scene);
        // the transition starts before "game" wakes and resumes it
        yield return null;
        SceneManager.LoadScene("game");
    }
}
