/*
 * Shows one score pop-up: InitEffect writes the number, moves the pooled root up by 0.4 with
 * iTween over 0.8 s, and schedules EffectEnd for the same moment. EffectEnd returns that root to
 * numPools, or destroys the object when no pool root is found.
 */
using UnityEngine;
using UnityEngine.UI;

// A score pop-up (MgrGame.numPools): shows the number, rises, then goes back to its pool.
public class ScoreEffectCtrl : MonoBehaviour
{
    public Text scoreText;

    private const float showTime = 0.8f;

    public void InitEffect(ScoreEffectType type, int score)
    {
        if (scoreText == null)
        {
            scoreText = GetComponentInChildren<Text>();
        }
        if (scoreText != null)
        {
            // A combo shows as a multiplier, so a combo of 3 reads "x3"; other types show the
            // plain number.
            scoreText.text = type == ScoreEffectType.combo ? "x" + score : score.ToString();
        }
        PoolIndex pi = GetPoolIndex();
        GameObject root = pi != null ? pi.gameObject : gameObject;
        iTween.MoveBy(root, iTween.Hash("y", 0.4f, "time", showTime, "easeType", "easeOutCubic", "loopType", "none"));
        CancelInvoke("EffectEnd");
        Invoke("EffectEnd", showTime);
    }

    // The pooled object this pop-up belongs to (ObjectPools.GetObject adds PoolIndex).
    private PoolIndex GetPoolIndex()
    {
        Transform t = transform;
        while (t != null && t.GetComponent<PoolIndex>() == null)
        {
            t = t.parent;
        }
        return t != null ? t.GetComponent<PoolIndex>() : null;
    }

    private void EffectEnd()
    {
        PoolIndex pi = GetPoolIndex();
        if (pi != null && MgrGame.Instance != null)
        {
            MgrGame.Instance.numPools.PutObject(pi.gameObject, pi.poolIndex);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
