/*
 * Drives one prop button: 0 is the spade, 1 the magic wand and 2 the refresh prop. It shows the
 * count held by MgrGame, or an add marker when there is none, plus a particle while the prop is in
 * use. Clicks are ignored once GameState exceeds 1 or a timed level's counter has reached zero.
 * With zero stock the buy panel opens with BuyPropSuccessed as its callback, which reloads the
 * count from stored potion ids 5, 4 or 6. Spade and wand use is handed to MgrGame, while the
 * refresh prop is consumed here. Every accepted click ends with RefreshProp.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropSet : MonoBehaviour
{

    public GameObject numbgObj;
    public GameObject addObj;
    public GameObject propObj;
    public GameObject particleObj;
    public Text numText;
    public int propIndex;

    void Start()
    {
        // Ratio of height to width compared with 16:9 (about 1.778). A 2048×1536 portrait screen
        // gives 1.333, which is more than 0.05 short, so the button moves down one unit; a
        // 1920×1080 portrait screen gives 1.778 and stays put.
        float sScale = Screen.height * 1f / Screen.width * 1f;
        float normaSCaleFloat = 16f / 9f;
        if (normaSCaleFloat - sScale > 0.05f)
        {
            RectTransform btnRect = gameObject.GetComponent<RectTransform>();
            Vector3 pos = btnRect.position;
            btnRect.position = new Vector3(pos.x, pos.y - 1, pos.z);
        }
        RefreshProp();
    }

    public void RefreshProp()
    {
        SetPropStatus();
        SetUsePropStatus();
    }

    private void SetPropStatus()
    {
        int num = 0;
        if (propIndex == 0)
        {
            num = MgrGame.Instance.spadeNum;
        }
        else if (propIndex == 1)
        {
            num = MgrGame.Instance.magicWandNum;
        }
        else if (propIndex == 2)
        {
            num = MgrGame.Instance.refreshPropNum;
        }

        // The count badge and the add marker are mutually exclusive; a zero or negative count
        // shows the add marker.
        numbgObj.SetActive(num > 0);
        numText.text = num.ToString();
        addObj.SetActive(num <= 0);
    }

    private void SetUsePropStatus()
    {
        bool isUse = false;
        if (propIndex == 0)
        {
            isUse = MgrGame.Instance.isUseSpade;
        }
        else if (propIndex == 1)
        {
            isUse = MgrGame.Instance.isUseMagic;
        }
        else if (propIndex == 2)
        {
            // The refresh prop has no in-use state, so its particle is always hidden.
            isUse = false;
        }
        if (particleObj)
        {
            particleObj.SetActive(isUse);
        }
    }

    void BuyPropSuccessed()
    {
        if (propIndex == 0)
        {
            MgrGame.Instance.spadeNum = UIUserDatasMgr.GetPotionCountById(5);
        }
        else if (propIndex == 1)
        {
            MgrGame.Instance.magicWandNum = UIUserDatasMgr.GetPotionCountById(4);
        }
        else if (propIndex == 2)
        {
            MgrGame.Instance.refreshPropNum = UIUserDatasMgr.GetPotionCountById(6);
        }
        RefreshProp();
    }

    public void onClickUseProp(int index)
    {
        if (MgrGame.Instance.GameState > 1 || (MrgGameTask.Instance.isTimeCounter&&MrgGameTask.Instance.totleCount==0))
        {
            return;
        }
        if (index == 0)
        {
            // The buy ids match the ones BuyPropSuccessed reads back: 5 for the spade, 4 for the
            // wand and 6 for refresh.
            if (MgrGame.Instance.spadeNum == 0)
            {
                SaUIMgr.Current.SetBuyItemPanel(5, new Succeed(BuyPropSuccessed), null);
            }
            else
            {
                MgrGame.Instance.ClickSpadePropButton();
            }
        }
        else if (index == 1)
        {
            if (MgrGame.Instance.magicWandNum == 0)
            {
                SaUIMgr.Current.SetBuyItemPanel(4, new Succeed(BuyPropSuccessed), null);
            }
            else
            {
                MgrGame.Instance.ClickMagicWandPropButton();
            }

        }
        else if (index == 2)
        {
            if (MgrGame.Instance.refreshPropNum == 0)
            {
                SaUIMgr.Current.SetBuyItemPanel(6, new Succeed(BuyPropSuccessed), null);
            }
            else
            {

                // The refresh prop takes effect at once, and the decremented count is saved under
                // potion id 6 right away.
                MgrGame.Instance.BreakFrozenProcese();
                MgrGame.Instance.refreshPropNum--;
                UIUserDatasMgr.SetPotionCountById(6, MgrGame.Instance.refreshPropNum);
            }
        }
        RefreshProp();
    }

}
