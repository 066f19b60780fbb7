/*
 * Confirm dialog for buying one potion with coins. The price and the item come from the dialog's
 * own UI; a purchase either completes and closes the dialog or opens the coin panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyItemPanel : SaDialog {
    public GameObject buyCoinPanel;
	protected void Start () {
        base.Start();
	}

    // Update is called once per frame
    void Update () {
	    
	}

    /// <summary>
    /// 关闭页面
    /// </summary>
    public void ClosePanel()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 确认购买道具
    /// </summary>
    public void SureBuy()
    {
        int coin = UIUserDatasMgr.GetInstance().Coins;
        Text priceText = transform.Find("BuyItemBg").Find("Buy").Find("Text").GetComponent<Text>();
        // The price is whatever the Buy button's label shows; int.Parse throws if that text is not
        // a whole number.
        int price = int.Parse(priceText.text);
        if (coin>=price)
        {
            Image itImg = transform.Find("BuyItemBg").Find("Item").Find("Panel").Find("Image").GetComponent<Image>();
            // The item image's sprite name is used as the potion name for the count update.
            string name = itImg.sprite.name;
            UIUserDatasMgr.SetPotionCountByName(name, UIUserDatasMgr.GetPotionCountByName(name) + 1);
            UIUserDatasMgr.SetCoin(coin - price, true);
            Destroy(gameObject);
        }
        else
        {
            SaUIMgr.Current.SetCoinPanel();
        }
    }
}
