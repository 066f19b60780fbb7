/*
 * Places a star marker around a circular progress bar at the angle matching its score threshold,
 * and lights it up when ScoreProcess calls ChangeClor. Lighting swaps in the lit sprite, plays the
 * star sound and pulses the scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarProcess : MonoBehaviour
{
    public int index;
    public GameObject progressbar;
	[HideInInspector]
    private Image starPic;
    public Sprite starSpr;

    void Start()
    {
        starPic = gameObject.GetComponent<Image>();
        // The radius is −0.35 × the bar width, so the negative sign places the star on the
        // opposite side of the circle to the raw angle.
        float radius = progressbar.GetComponent<RectTransform>().sizeDelta.x * -0.35f;
        int starScore = SaUIMgr.Current.lBaseData.oneStarScore;
        if (index == 1)
        {
            starScore = SaUIMgr.Current.lBaseData.twoStarScore;
        }
        else if (index == 2)
        {
            starScore = SaUIMgr.Current.lBaseData.threeStarScore;
        }
        float vScore = (float)starScore / (float)MgrGame.Instance.levelMaxScore;        
        // Uses the same 0.135 + v × 0.44 mapping as the bar fill, turned into degrees. A threshold
        // at half the maximum gives 0.355 × 360 = 127.8°.
        float angle = (0.135f + vScore * 0.44f) * 360f;
        float du = angle * 3.1415925f / 180f;
        float x = radius * Mathf.Cos(du);
        float y = radius * Mathf.Sin(du);
        RectTransform starRect = gameObject.GetComponent<RectTransform>();
        starRect.localPosition = new Vector3(x,y, 0f);
    }

    public void ChangeClor()
    {
        SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundShowStar], null, 1f);
        float scaleSpeed=0.2f;
        Vector3 changeValue = new Vector3(1.5f, 1.5f, 0f);
        ChangeColorProcess();
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", changeValue,
               "time", scaleSpeed,
                          "easeType", "easeOutElastic",
                          "loopType", "none"
          ));
        // The return to scale 1 begins after 0.24 s, once the 0.2 s elastic grow has finished.
        iTween.ScaleTo(gameObject, iTween.Hash(
              "scale", Vector3.one,
                  "time", scaleSpeed,
                             "easeType", "easeOutCubic",
                             "loopType", "none",
                             "delay", scaleSpeed*1.2
             ));
    }

    private void ChangeColorProcess()
    {
        starPic.sprite = starSpr;
    }
}
