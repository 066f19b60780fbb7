/*
 * Drives a boss that paces sideways, rests, plays attack and hit animations, and shows a health
 * bar tied to the drink task's target count. InitBoss must be called first: it caches the
 * SkeletonAnimation, hooks animation completion to BossAnimationDone and starts BossUpdate, which
 * reschedules itself with Invoke every bossAniTime seconds. canChangeAtt and canChangeRest are the
 * shared pause flags. A missile hit sets both, and the rest timer sets canChangeRest. ResetToMove
 * clears them after a hit, attack or rest animation ends.
 */
using UnityEngine;
using Spine.Unity;

public class BossSpineControl : MonoBehaviour
{
    [HideInInspector]
    private float bossAniTime = 0.04f;

    public GameObject filthWaterP;

    [HideInInspector]
    public SkeletonAnimation bossAnim;

    [HideInInspector]
    private float bossRestTime = 0;
    [HideInInspector]
    private float bossRestTimeDis = 0;

    [HideInInspector]
    private bool canChangeRest = false;
    [HideInInspector]
    private bool canChangeAtt = false;

    [HideInInspector]
    private float bossMoveDis = 1f;

    public GameObject[] effect;

    public UnityEngine.UI.Image bossBloodImg;

    private float totolBlood;
    private float nowBlood;

    private float bloodPlus = 100;

    public void InitBoss()
    {
        bossAnim = this.gameObject.GetComponent<SkeletonAnimation>();
        bossAnim.state.Complete += delegate (Spine.TrackEntry trackEntry)
        {
            BossAnimationDone();
        };
        // Integer Random.Range excludes its upper bound, so the first rest comes after 3 or 4
        // seconds.
        bossRestTimeDis = UnityEngine.Random.Range(3, 5)/1f;
        if (SaUIMgr.Current.lBaseData.taskId1 == GData.DrinkTaskID) {
            // Each required drink counts as 100 health, so a target of 3 gives 300 and three
            // missile hits empty the bar.
            totolBlood = MrgGameTask.Instance.needNum[0] * bloodPlus;
        }
        else if(SaUIMgr.Current.lBaseData.taskId2 == GData.DrinkTaskID) {
            totolBlood = MrgGameTask.Instance.needNum[1] * bloodPlus;
        }

        nowBlood = totolBlood;
        SetBlood();
        this.Invoke("BossUpdate", bossAniTime);
    }

    private void SetBlood()
    {
        float clip = (nowBlood / totolBlood);
        bossBloodImg.fillAmount = clip;
    }

    private void BossUpdate()
    {
        if (!canChangeAtt && !canChangeRest) {
            // Moves one unit per tick while neither flag is set, and turns around once x reaches
            // 540 or 136.
            this.transform.localPosition = new Vector3(this.transform.localPosition.x + bossMoveDis, this.transform.localPosition.y, this.transform.localPosition.z);

            if (this.transform.localPosition.x >= 540 || this.transform.localPosition.x <= 136) {
                bossMoveDis *= -1;
            }
        }

        if (!canChangeRest) {
            // Adds 0.04 per tick, so a 3-second interval takes about 75 ticks before the boss
            // stops to rest.
            bossRestTime += bossAniTime;
            if (bossRestTime > bossRestTimeDis) {
                bossRestTime = 0;
                bossRestTimeDis = UnityEngine.Random.Range(3, 5) / 1f;
                canChangeRest = true;
            }
        }

        this.Invoke("BossUpdate", bossAniTime);
    }

    public void IsHitByMissle()
    {
        MgrGame.Instance.RemoveCollectAnimate();

        canChangeAtt = true;
        canChangeRest = true;

        bossAnim.state.ClearTracks();
        bossAnim.state.SetAnimation(0, "shouji", false);

        nowBlood -= bloodPlus;
        SetBlood();
        int index = 0;
        float time = 3;
        // Health falls in steps of 100, so a value below 10 means the last hit landed. That hit
        // uses the second effect for 5 seconds and hides the bar and sprite.
        if (nowBlood < 10) {
            index = 1;
            time = 5;
            this.Invoke("HideBossInfo", 0.02f);
        }

        GameObject eff = GameObject.Instantiate(effect[index]);
        eff.transform.SetParent(this.gameObject.transform, false);
        GameObject.Destroy(eff, time);
    }

    private void HideBossInfo()
    {
        this.transform.Find("barback").gameObject.SetActive(false);

        this.gameObject.GetComponent<Renderer>().enabled = false;
    }

    private void BossAnimationDone()
    {
        string anName = bossAnim.state.GetCurrent(0).Animation.Name;

        if (anName == "daiji") {
            if (canChangeRest) {
                // Integer Random.Range(2, 3) always yields 2, so a rest ends two seconds after an
                // idle loop completes while canChangeRest is set.
                float wait = UnityEngine.Random.Range(2, 3) / 1f;
                this.Invoke("ResetToMove", wait);
            }
        }
        else if (anName == "gongji" || anName == "shouji") {
            bossAnim.state.ClearTracks();
            bossAnim.state.SetAnimation(0, "daiji", true);

            ResetToMove();
            if (anName == "gongji") {
                AttackMap();
            }
        }
    }

    private void AttackMap()
    {
        // No puddle is spawned outside the normal game state, or once three are already on the
        // board.
        if (MgrGame.Instance.GameState != EmGameState.normal||MgrGame.Instance.germFilthWaterListInGame.Count >=3) {
            return;
        }

        GameObject filthWater1 = GameObject.Instantiate(filthWaterP);
        MgrGame.Instance.germFilthWaterListInGame.Add(filthWater1.GetComponent<GFilthyWater>());
    }

    private void ResetToMove()
    {
        canChangeAtt = false;
        canChangeRest = false;
    }
}
