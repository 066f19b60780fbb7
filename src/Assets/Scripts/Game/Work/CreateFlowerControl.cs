/*
 * Runs a flower basket's Spine sequence and places the flower it carries on the board. When
 * basket_hua_1 completes, a free cell is picked at random and a flower element is created there
 * with its sprite hidden. The basket is then tweened to that cell while basket_hua_2 replays.
 * MoveToDone plays basket_hua_3, whose completion reveals the flower, updates MgrGame and the
 * requesting GFlower, and destroys the basket. The element field carries the placed flower from
 * the search to that last step.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;


public class CreateFlowerControl : MonoBehaviour
{
    public GameObject flowerP;
    [HideInInspector]
    public GFlower flowerScript;

    GIElement element;

    void Start()
    {
        SkeletonAnimation skAn = this.GetComponent<SkeletonAnimation>();
        // Without a SkeletonAnimation no completion handler is attached, so the sequence never
        // advances.
        if(skAn == null) {
            return;
        }
        skAn.state.Complete += delegate (Spine.TrackEntry trackEntry) {
            CompleteProcess();
        };
    }

    void ProceessAfterCreateFlower()
    {
        SkeletonAnimation mAnim = this.gameObject.GetComponent<SkeletonAnimation>();
        string aniName = "basket_hua_2";
        RunSpineAnimation(mAnim, aniName);


        bool findNum = true;
        int r = 0;
        int c = 0;
        int tries = 0;

        while (findNum) {
            if (++tries > 1000) {
                // no cell for this flower: it goes without one
                MoveToDone();
                return;
            }
            r = Random.Range(0, GData.rows);
            c = Random.Range(0, GData.columns);
            Transform seat = MgrGame.Instance.seats[r][c];

            bool isOpen = GUtils.IsCanFillInPos(r, c);
            // A cell qualifies only when its seat exists, IsCanFillInPos is false and the seat
            // property has deposit set. It must also be empty or hold a vanished, non-bomb
            // GElement that is not a butterfly.
            if (seat != null&&!isOpen) {

                bool isDeposit = MgrGame.Instance.GetSeatProperty(r, c).deposit;
                
                if (isDeposit) {
                    List<GIElement> elist = MgrGame.Instance.elements[r][c];
                    bool et = (elist.Count > 0 && elist[0].vanished && !elist[0].isBomb && elist[0].GetComponent<GElement>()!=null && elist[0].GetComponent<GButterfly>() == null);
                    if (elist.Count == 0 || et) {
                        findNum = false;
                    }
                }
            }
        }

        List<GIElement> eList = MgrGame.Instance.elements[r][c];
        Vector3 pos = MgrGame.Instance.seats[r][c].position;
        GameObject elemLayerObj = GameObject.Find("elementLayer");

        GameObject flowerObj = GameObject.Instantiate(flowerP);
        flowerObj.transform.position = pos;
        flowerObj.transform.parent = elemLayerObj.transform;
        flowerObj.GetComponent<GElement>().InitElement(5);

        // The cell's current top element is taken off the board and destroyed so the flower takes
        // its place.
        if (eList.Count > 0) {
            GIElement oldElement = eList[0];

            oldElement.DeleteElement();

            GameObject.Destroy(oldElement.gameObject);
        }

        this.element = flowerObj.GetComponent<GIElement>();
        MgrGame.Instance.AddGElement(r, c, element);
        // The flower stays hidden until basket_hua_3 finishes, so it appears only once the basket
        // has arrived.
        flowerObj.gameObject.GetComponent<SpriteRenderer>().enabled = false;

        // Tweens the basket to the chosen cell over 0.3 seconds, after which MoveToDone is called.
        GAniMoveTo ani = new GAniMoveTo(r,c,this.gameObject, 0.3f);
        ani.execute(this.gameObject, "MoveToDone");
    }

    void MoveToDone()
    {
        SkeletonAnimation mAnim = this.gameObject.GetComponent<SkeletonAnimation>();
        string aniName = "basket_hua_3";
        RunSpineAnimation(mAnim, aniName);
    }

    void CompleteProcess()
    {
        SkeletonAnimation mAnim = this.gameObject.GetComponent<SkeletonAnimation>();
        string anName = mAnim.state.GetCurrent(0).Animation.Name;

        if (anName == "basket_hua_1") {
            ProceessAfterCreateFlower();
        }
        else if (anName == "basket_hua_2") {
            // Replaying basket_hua_2 keeps the basket animating for as long as the move tween
            // runs.
            string aniName = "basket_hua_2";
            RunSpineAnimation(mAnim, aniName);
        }
        else if (anName == "basket_hua_3") {

            if (element != null) {
                element.gameObject.GetComponent<SpriteRenderer>().enabled = true;
            }
            if (MgrGame.Instance.flowerBreakTrans){
                MgrGame.Instance.flowerBreakTrans = false;
            }
            if (flowerScript) {
                flowerScript.createdFlower = true;
                flowerScript = null;
            }
            MgrGame.Instance.CheckFrozen();
            GameObject.Destroy(this.gameObject, 0);
        }
    }

    void RunSpineAnimation(SkeletonAnimation spineAnim, string animation)
    {
        spineAnim.state.ClearTracks();
        // Resetting to the setup pose stops bones posed by the previous animation from carrying
        // into the new one.
        spineAnim.skeleton.SetToSetupPose();
        spineAnim.state.SetAnimation(0, animation, false);    }
}
