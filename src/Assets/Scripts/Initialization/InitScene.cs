/*
 * Runs once at startup: marks the shared objects so they survive scene changes, applies the saved
 * audio setting, then hands off to StartScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitScene : MonoBehaviour
{
    public GameObject AudioMgr, AudioMgr2;
	// Use this for initialization
	private void Start ()
    {
        DontDestroyOnLoad(AudioMgr);
        DontDestroyOnLoad(AudioMgr2);
        DontDestroyOnLoad(GameObject.Find("Global"));
        // A missing "keyAudio" preference defaults to "true", so audio plays on first launch.
        if (PlayerPrefs.GetString("keyAudio", "true") == "true")
        {
            SaUIMgr.Current.AudioPlay();
        }
        else
        {
            SaUIMgr.Current.AudioStop();
        }
        SceneManager.LoadScene("StartScene");
	}
}
