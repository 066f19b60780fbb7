/*
 * Counts the displayed score up toward MgrGame.gameScore in steps and fills a progress image,
 * lighting each star as the shown value passes its threshold. GameScoreProcess re-invokes itself
 * every 0.02 s until the shown value catches up. It then clears startChangeScore and resets the
 * step, so the next run works out a fresh one. InitScoreProcess must run first, because it caches
 * scoreText; Start caches the fill Image and the StarProcess components.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScoreProcess : MonoBehaviour
{
    public GameObject progressbar;
    public GameObject[] stars;
    private int aimScore = 0;
    private int scoreStep = 0;
    private Text scoreText;
    private bool isSetStep = false;
    private Image progressImage;
    private bool[] changedStar = new bool[3];
    StarProcess[] starProcess = new StarProcess[3];

    void Start()
    {
        progressImage = progressbar.GetComponent<Image>();
        for (int i = 0; i < stars.Length; i++)
        {
            starProcess[i] = stars[i].GetComponent<StarProcess>();
        }
    }

    public void InitScoreProcess()
    {
        scoreText = MrgGameTask.Instance.scoreTextObj.GetComponent<Text>();
        scoreText.text = MgrGame.Instance.gameScore.ToString();
    }

    /// <summary>
    /// Lights the first two stars if they are not already lit, leaving the third unchanged.
    /// </summary>
    private void CheckStarBeforThree()
    {
        if (!changedStar[0])
        {
            changedStar[0] = true;
            starProcess[0].ChangeClor();
        }
        if (!changedStar[1])
        {
            changedStar[1] = true;
            starProcess[1].ChangeClor();
        }
    }

    public void GameScoreProcess()
    {
        int score = MgrGame.Instance.gameScore;
        if (!isSetStep)
        {
            // The step is one fifth of the remaining gap, with a minimum of 50. A gap of 1000
            // gives steps of 200, or five ticks; a gap of 120 gives 50, then 100, then a final
            // value clamped to 120.
            scoreStep = (score - aimScore) / 5;
            if (scoreStep < 50)
            {
                scoreStep = 50;
            }
            isSetStep = true;
        }
        if (aimScore < score)
        {
            aimScore += scoreStep;
            int starIndex = -1;
            // Each later check overwrites starIndex, so the highest newly passed threshold wins.
            if (aimScore >= SaUIMgr.Current.lBaseData.oneStarScore && (!changedStar[0]))
            {
                starIndex = 0;
            }
            if (aimScore >= SaUIMgr.Current.lBaseData.twoStarScore && (!changedStar[1]))
            {
                starIndex = 1;
            }
            if (aimScore >= SaUIMgr.Current.lBaseData.threeStarScore && (!changedStar[2]))
            {
                starIndex = 2;
            }
            if (starIndex >= 0)
            {
                // a big step may pass the lower stars too
                for (int i = 0; i <= starIndex; i++)
                {
                    if (!changedStar[i])
                    {
                        changedStar[i] = true;
                        starProcess[i].ChangeClor();
                    }
                }
                // starNum counts the highest star passed on this tick; ticks that pass no new
                // threshold leave it unchanged.
                MgrGame.Instance.starNum = starIndex + 1;
                if (MgrGame.Instance.GameState > 1)
                {
                    MgrGame.Instance.SetStarAndLevel();
                }
            }
            if (aimScore >=score)
            {
                aimScore = score;
                MgrGame.Instance.startChangeScore = false;
                isSetStep = false;
            }
            else
            {
                Invoke("GameScoreProcess", 0.02f);
            }
            scoreText.text =aimScore.ToString();
            float changeValue = ((float)aimScore / (float)MgrGame.Instance.levelMaxScore);
            // Maps 0..levelMaxScore onto a fill of 0.135..0.575, the same mapping StarProcess uses
            // for star angles, so each star sits where its threshold fills. Half the maximum gives
            // 0.355.
            progressImage.fillAmount =0.135f + changeValue * 0.44f;
        }

    }

}
