using UnityEngine;

/// <summary>
/// After a short wait, flies one of three star images to its matching slot on the level-complete
/// panel and scales it to full size. The star's GameObject name picks the slot. A stored flag picks
/// between the panel's normal layout and its video-dismiss layout. The tweens start only once;
/// after that, Update returns immediately.
/// </summary>
public class StarMoveAnimation : MonoBehaviour
{
    /// <summary>
    /// Progress that advances at 1.25 per second, so the move starts once it passes 1, after about
    /// 0.8 seconds.
    /// </summary>
    float t;
    public Vector3 targetPt;
    /// <summary>
    /// Set when the wait ends, so the tweens are started only once.
    /// </summary>
    bool isComplete;
    /// <summary>
    /// Delay in seconds before the scale tween, counted from when the move begins.
    /// </summary>
    float delaytime = 0.3f;
    /// <summary>
    /// Duration in seconds of the move to the slot.
    /// </summary>
    float movetime = 0.5f;
    GameObject canvas;
    /// <summary>
    /// Defaults to "1" and is replaced in Start by the stored value, which chooses the slot layout.
    /// </summary>
    string isVideoDimiss = "1";
    // Use this for initialization
    void Start()
    {
        isVideoDimiss = UIUserDatasMgr.getIsNowAudioReadOnly();
        // Found by the clone's name, so the level-complete panel must already be under Canvas when
        // this star starts.
        canvas = GameObject.Find("Canvas/LevelCompleteCountPanel(Clone)");
    }

    // Update is called once per frame
    void Update()
    {
        if (isComplete)
        {
            return;
        }
        t += Time.deltaTime * 1.25f;
        if (t > 1)
        {
            isComplete = true;
            // "1" uses the slots under BgPanel; any other value uses those under
            // VideoDismissPanel/bgImage.
            if (isVideoDimiss == "1")
            {
                // Names other than StarImage1 to StarImage3 match no branch, so the star stays
                // where it is.
                if (gameObject.name == "StarImage1")
                {
                    GameObject star1 = canvas.transform.Find("BgPanel/StartsBgPanel/starsBg1").gameObject;
                    targetPt = star1.transform.localPosition;
                    // The slot's local position becomes the star's local target, so the star lands
                    // on the slot only if both share the same parent space. The move takes 0.5 s;
                    // the scale to 1 starts 0.3 s in and ends at 0.6 s.
                    iTween.MoveTo(gameObject, iTween.Hash("position", targetPt, "islocal", true, "time", movetime));
                    iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.3, "delay", delaytime));
                }
                else if (gameObject.name == "StarImage2")
                {
                    GameObject star2 = canvas.transform.Find("BgPanel/StartsBgPanel/starsBg2").gameObject;
                    targetPt = star2.transform.localPosition;
                    iTween.MoveTo(gameObject, iTween.Hash("position", targetPt, "islocal", true, "time", movetime));
                    iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.3, "delay", delaytime));
                }
                else if (gameObject.name == "StarImage3")
                {
                    GameObject star3 = canvas.transform.Find("BgPanel/StartsBgPanel/starsBg3").gameObject;
                    targetPt = star3.transform.localPosition;
                    iTween.MoveTo(gameObject, iTween.Hash("position", targetPt, "islocal", true, "time", movetime));
                    iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.3, "delay", delaytime));
                }
            }
            else
            {
                if (gameObject.name == "StarImage1")
                {
                    GameObject star1 = canvas.transform.Find("VideoDismissPanel/bgImage/StartsBgPanel/starsBg1").gameObject;
                    targetPt = star1.transform.localPosition;
                    iTween.MoveTo(gameObject, iTween.Hash("position", targetPt, "islocal", true, "time", movetime));
                    iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.3, "delay", delaytime));
                }
                else if (gameObject.name == "StarImage2")
                {
                    GameObject star2 = canvas.transform.Find("VideoDismissPanel/bgImage/StartsBgPanel/starsBg2").gameObject;
                    targetPt = star2.transform.localPosition;
                    iTween.MoveTo(gameObject, iTween.Hash("position", targetPt, "islocal", true, "time", movetime));
                    iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.3, "delay", delaytime));
                }
                else if (gameObject.name == "StarImage3")
                {
                    GameObject star3 = canvas.transform.Find("VideoDismissPanel/bgImage/StartsBgPanel/starsBg3").gameObject;
                    targetPt = star3.transform.localPosition;
                    iTween.MoveTo(gameObject, iTween.Hash("position", targetPt, "islocal", true, "time", movetime));
                    iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.3, "delay", delaytime));
                }
            }
        }
    }
    void Awake()
    {

    }
}
