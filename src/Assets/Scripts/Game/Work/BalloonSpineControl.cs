/*
 * Chains Spine balloon animations. Each balloon freezes on its last frame when its animation
 * completes, and its event named "1" restarts the balloon in balloonObj from the start.
 * InitBalloon must already have run on that balloon, because the handler reads its balloonAnim.
 */
using UnityEngine;
using Spine.Unity;

public class BalloonSpineCtrl : MonoBehaviour
{
    [HideInInspector]
    public SkeletonAnimation balloonAnim;
    [HideInInspector]
    public GameObject balloonObj;

    public void InitBalloon(GameObject obj,int index)
    {
        balloonAnim = this.gameObject.GetComponent<SkeletonAnimation>();
        balloonAnim.state.Complete += delegate (Spine.TrackEntry trackEntry) {
            balloonAnim.state.TimeScale = 0;
        };
        balloonAnim.state.Event += BalloonEvent;
        balloonObj = obj;
        // A balloon with index 1 starts frozen until another balloon's event starts it.
        if(index ==1) {
            balloonAnim.state.TimeScale = 0;
        }
    }

    void BalloonEvent(Spine.TrackEntry entry, Spine.Event e)
    {
        if (e.Data.Name == "1") {
            SkeletonAnimation conAnim = balloonObj.GetComponent<BalloonSpineCtrl>().balloonAnim;
            conAnim.state.ClearTracks();
            conAnim.state.SetAnimation(0, "animation", false);
            conAnim.state.TimeScale = 1;
        }
    }
}
