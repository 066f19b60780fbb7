/*
 * Plays a cut-scene animation that pauses at its event named "1" unless the active scene is
 * "game", and ResurmAnimtinScale sets its speed back to 1. On completion it switches the game
 * state to load and destroys itself.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class CutSceneSpineCtrl : MonoBehaviour {

    SkeletonAnimation spineAnim;

    void Start () {

        spineAnim = this.gameObject.GetComponent<SkeletonAnimation>();
        spineAnim.state.Event += PauseCutScene;
        spineAnim.state.Complete += delegate (Spine.TrackEntry trackEntry) {
            MgrGame.Instance.GameState = EmGameState.load;
            GameObject.Destroy(this.gameObject);
        };
    }

    void PauseCutScene(Spine.TrackEntry entry, Spine.Event e)
    {
        if (e.Data.Name == "1") {
            if (SceneManager.GetActiveScene().name != "game") {
                spineAnim.state.TimeScale = 0;
            }
        }
    }

    public void ResurmAnimtinScale()
    {
        spineAnim.state.TimeScale = 1;
    }
}
