/*
 * Runs a pick-a-card reward dialog. Start pauses audio, picks the coin or heart card set and calls
 * Reset, which shuffles the cards and flips them face down; three seconds later Update spins their
 * parent for a random time. When the spin stops the cards become clickable. OnClickCard locks
 * them, reveals the chosen card and sets resultNum, then reveals the rest, shows the done button
 * and may show an interstitial. OnClose resumes audio and hands resultNum to callback before
 * destroying the dialog. All steps are timed by fixed coroutine delays based on FLIP_ANIM_TIME.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FlopPanel : SaNativeDlg
{
    [HideInInspector]
    public FlopType type;

    public OnFlopFinish callback;

    public GameObject doneGO;

    public Transform[] coins;
    public Transform[] hearts;

    /// <summary>
    /// Holds either coins or hearts, chosen in Start. coinNum, heartNum and cardFrontSprites are
    /// all indexed by a card's slot in this array, so each of them needs at least as many entries
    /// as there are cards.
    /// </summary>
    Transform[] cards;
    /// <summary>
    /// Reward for each card index: in coin mode, picking card 2 yields 30.
    /// </summary>
    int[] coinNum = { 10, 20, 30, 40, 50 };
    int[] heartNum = { 1, 2, 3, 4, 5 };

    public Sprite cardBackSprite;
    public Sprite[] cardFrontSprites;

    public AudioClip selectSound;

    /// <summary>
    /// Stays 0 until the chosen card is revealed, so closing before then reports 0 to callback.
    /// </summary>
    int resultNum = 0;

    bool rotating = false;
    /// <summary>
    /// Spin speed in degrees per second about z, with a random sign. rotationTime is the spin
    /// length in seconds.
    /// </summary>
    float rotationSpeed = 0;
    float rotationTime = 0;
    float timer = 0;

    const float FLIP_ANIM_TIME = 0.6f;

    const float speedMin = 600;
    const float speedMax = 700;
    const float timeMin = 2.5f;
    const float timeMax = 3.5f;

    protected new void Start()
    {
        base.Start();

		SaUIMgr.Current.PauseAudio();

        cards = type == FlopType.Coin ? coins : hearts;

        // Only the active set's parent is shown. Both arrays must be non-empty because element 0
        // of each is read.
        coins[0].parent.gameObject.SetActive(type == FlopType.Coin);
        hearts[0].parent.gameObject.SetActive(type == FlopType.Heart);

        Reset();
    }

    void Reset()
    {
        doneGO.SetActive(false);

        // Example: a speed of 650 for 3.0 s turns the ring about 1950 degrees before it stops.
        rotationSpeed = Random.Range(speedMin, speedMax);
        rotationTime = Random.Range(timeMin, timeMax);

        if (Random.Range(0f, 1f) > 0.5f)
            rotationSpeed = -rotationSpeed;

        // Swaps each card's position with a random card, skipping a swap with itself. The layout
        // changes but each transform keeps its index, and so its reward. Buttons stay off until
        // the spin ends.
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].GetComponent<Button>().interactable = false;
            int num = Random.Range(0, cards.Length);
            if (i != num)
            {
                Vector3 v3 = cards[i].localPosition;
                cards[i].localPosition = cards[num].localPosition;
                cards[num].localPosition = v3;
            }
        }

        // Both coroutines start together. The face-down flip ends at 1.5 + 0.6 + 0.6 = 2.7 s,
        // before StartAnimation sets rotating at 3 s.
        StartCoroutine(FlopToBack());

        StartCoroutine(StartAnimation());
    }

    IEnumerator FlopToBack()
    {
        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < cards.Length; i++)
        {
            // Each FlipAction is destroyed after FLIP_ANIM_TIME so a fresh one can be added for
            // the next step. The sprite changes only between the 90 step and the 0 step.
            FlipAction flip = cards[i].gameObject.AddComponent<FlipAction>();
            flip.SetFlipInfo(FLIP_ANIM_TIME, 90, false, false);
            Destroy(flip, FLIP_ANIM_TIME);
        }

        yield return new WaitForSeconds(FLIP_ANIM_TIME);

        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].GetComponent<Image>().sprite = cardBackSprite;
            FlipAction flip = cards[i].gameObject.AddComponent<FlipAction>();
            flip.SetFlipInfo(FLIP_ANIM_TIME, 0, false, false);
            Destroy(flip, FLIP_ANIM_TIME);
        }
    }

    IEnumerator StartAnimation()
    {
        yield return new WaitForSeconds(3f);

        rotating = true;
    }

    void Update()
    {
        if (rotating)
        {
            // timer is shared with StopAnimation, which zeroes it so the next spin starts counting
            // from zero.
            timer += Time.deltaTime;

            if (timer > rotationTime)
            {
                StopAnimation();
            }
            else
            {
                Transform cardsParent = cards[0].parent;
                Vector3 currRot = cardsParent.localEulerAngles;
                // Vector3.back is (0,0,-1), so a positive speed lowers the z angle each frame.
                Vector3 v3 = Vector3.back * rotationSpeed * Time.deltaTime;
                currRot += v3;

                cardsParent.localEulerAngles = currRot;

                for (int i = 0; i < cards.Length; i++)
                {
                    // Each card is counter-rotated by the parent's angles, which keeps it upright
                    // while it orbits.
                    cards[i].localEulerAngles = -cardsParent.localEulerAngles;
                }
            }
        }
    }

    void StopAnimation()
    {
        timer = 0;
        rotating = false;

        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].GetComponent<Button>().interactable = true;
        }
    }

    public void OnClickCard(int cardIndex)
    {
        // Locking every button first stops a second pick while the two reveal coroutines run.
        for (int i = 0; i < cards.Length; i++)
            cards[i].GetComponent<Button>().interactable = false;

        // Timeline after the click: the chosen card flips at 0.5 s and shows its front at 1.1 s;
        // the others flip at 2 s and show at 2.6 s; ShowButton shows the done button at 4.6 s.
        StartCoroutine(FlopSelectCard(cardIndex));

        StartCoroutine(FlopOtherCards(cardIndex));
    }

    IEnumerator FlopSelectCard(int cardIndex)
    {
        yield return new WaitForSeconds(0.5f);

        if (null != SaUIMgr.Current)
        {
            SaUIMgr.Current.PlaySound(selectSound);
        }

        FlipAction flip = cards[cardIndex].gameObject.AddComponent<FlipAction>();
        flip.SetFlipInfo(FLIP_ANIM_TIME, 90, false, false);
        Destroy(flip, FLIP_ANIM_TIME);

        yield return new WaitForSeconds(FLIP_ANIM_TIME);

        cards[cardIndex].GetComponent<Image>().sprite = cardFrontSprites[cardIndex];
        FlipAction flip2 = cards[cardIndex].gameObject.AddComponent<FlipAction>();
        flip2.SetFlipInfo(FLIP_ANIM_TIME, 0, false, false);
        Destroy(flip2, FLIP_ANIM_TIME);

        Transform effect = cards[cardIndex].Find("effect");
        effect.gameObject.SetActive(true);

        // resultNum is set only here, once the front is shown.
        resultNum = type == FlopType.Coin ? coinNum[cardIndex] : heartNum[cardIndex];
    }

    IEnumerator FlopOtherCards(int cardIndex)
    {
        yield return new WaitForSeconds(2);

        for (int j = 0; j < cards.Length; j++)
        {
            if (j != cardIndex)
            {
                FlipAction flip = cards[j].gameObject.AddComponent<FlipAction>();
                flip.SetFlipInfo(FLIP_ANIM_TIME, 90, false, false);
                Destroy(flip, FLIP_ANIM_TIME);
            }
        }

        yield return new WaitForSeconds(FLIP_ANIM_TIME);

        for (int i = 0; i < cards.Length; i++)
        {
            if (i != cardIndex)
            {
                cards[i].GetComponent<Image>().sprite = cardFrontSprites[i];
                FlipAction flip = cards[i].gameObject.AddComponent<FlipAction>();
                flip.SetFlipInfo(FLIP_ANIM_TIME, 0, false, false);
                Destroy(flip, FLIP_ANIM_TIME);
            }
        }

        StartCoroutine(ShowButton(cardIndex));
    }

    IEnumerator ShowButton(int cardIndex)
    {
        yield return new WaitForSeconds(2);

        doneGO.SetActive(true);

        ShowInterAD();
    }

    void ShowInterAD()
    {
        // Shows an interstitial after the configured delay only when one is ready. Otherwise it
        // only reports the ad event, with the same 10 that _ShowInterstritialOnly passes to
        // GetToken.
        if (SaGameConfig.IsFullAdBox())
        {
            if (DDJni.IsInterstritialOnlyReady())
            {
                StartCoroutine(_ShowInterstritialOnly());
            }
            else
            {
                DGSta.OnAdPresent(10, DGStaAdType.Interstitial);
            }
        }
    }

    IEnumerator _ShowInterstritialOnly()
    {
        yield return new WaitForSeconds(SaS3.GetDelayFullAdBox());
        string strToken = DGSta.GetToken(10);
        DDJni.ShowInterstritialOnly(strToken);
    }

    public void OnClose()
    {
        if (null != SaUIMgr.Current)
        {
            SaUIMgr.Current.PlayButtonSound();
        }
        
        // Pairs with PauseAudio in Start.
        SaUIMgr.Current.ResumeAudio();

        // Called before Destroy, so the receiver gets resultNum while the dialog still exists.
        if (callback != null) callback(resultNum);

        Destroy(gameObject);
    }
}
