/*
 * Chooses between a native-ad panel and the regular middle panel when the game-over screen starts.
 * Each button handler destroys this object, sets how the level panel should open, switches to the
 * UI music and loads LevelPanel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Platform;

public class GameOverScene : MonoBehaviour
{
    public Transform middlePanel;
    public Transform NativeMiddlePanel;
    bool NativeOverRead = true;
	// Use this for initialization
	void Start ()
	{
	    // The config flag and an available native ad must both be true, or the regular panel is
	    // shown.
	    NativeOverRead = SaGameConfig.IsNativeOver() && SaNativeDlg.HasNativeAd(true);
        if (NativeOverRead)
        {
            NativeMiddlePanel.gameObject.SetActive(true);
            middlePanel.gameObject.SetActive(false);
        }
        else
        {
            NativeMiddlePanel.gameObject.SetActive(false);
            middlePanel.gameObject.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update () {

	}
    public void ClosePanel() {
        SaUIMgr.Current.PlayCloseSound();
        closeCurrentPanel();
		// Apart from the sound played, this differs from TryAgainPanel only in the panel type:
		// NextLevel here, Retry there.
		UIUserDatasMgr.SetLevelPanelType(LevelPanelType.NextLevel);
		SaUIMgr.Current.AudioChange(MgrGame.Instance.uiClip);
        SceneManager.LoadScene ("LevelPanel");
	}
    public void TryAgainPanel() {
        SaUIMgr.Current.PlayButtonSound();
        closeCurrentPanel();
        UIUserDatasMgr.SetLevelPanelType(LevelPanelType.Retry);
        SaUIMgr.Current.AudioChange(MgrGame.Instance.uiClip);
        SceneManager.LoadScene ("LevelPanel");
    }
    void closeCurrentPanel() {
        // Unity applies Destroy at the end of the frame, so the caller's remaining steps still
        // run.
        Destroy (gameObject);
    }
}
