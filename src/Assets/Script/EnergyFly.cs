/*
 * Moves an energy token to a local position, then, when the tween finishes, works out progress
 * values for a game category and hands them to that category's GameCategoryButton, which animates
 * the fill. id selects the category and also its child position under GameCategoryContent (id -
 * 1), and index is the item's 1-based position in that category.
 */
using UnityEngine;
using System;

public class EnergyFly : MonoBehaviour {


    public int id ;

    public int index ;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void EnergyMove(Vector3 pos)
    {
        // iTween calls EnergyUp by name through oncomplete, after the 0.2 s delay and the 0.8 s
        // move.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", pos, "islocal", true, "delay", 0.2f, "time", 0.8f, "easeType", "easeOutExpo ", "loopType", "none", "oncomplete", "EnergyUp"));
    }
    private void EnergyUp()
    {
        GameCategoryModel gameCategory = UIDatasMgr.GetInstance().GetGameCategoryById(id);

        var items = UIDatasMgr.GetInstance().GetAllGameItemsByCategory(gameCategory);

        PetModel pe = UIDatasMgr.GetInstance().GetPetDataById(UIDatasMgr.GetInstance().GetCurSelectPet());
        //渐变值
        float amountAll = 0, amount = 0, amountNow = 0;
        // amountAll is the total cost of every item in the category; amount adds up what
        // GetCurUnlockItem reports for the selected pet.
        for (int i = 0; i != items.Count; i++)
        {
            amountAll += items[i].cost;
            amount += UIUserDatasMgr.GetCurUnlockItem(pe, items[i]);
        }

        amountNow = items[index-1].cost;


        GameObject go = GameObject.Find("Canvas");

        var gameCategoryButton = go.transform.Find("GameCategoryContent").GetChild(id - 1).Find("Panel").Find("Button").GetComponent<GameCategoryButton>();

        // The item's share of the category total, rounded to two decimals; for example, cost 20 of
        // a total of 200 gives 0.1.
        float amountUp = (float)Math.Round((double)(amountNow / amountAll),2);

        // The starting percentage before this item is counted: with amount 60, amountNow 20 and a
        // total of 200, this gives 20.
        int num = (int)(Math.Round((double)((amount - amountNow) / amountAll * 100f), 2));

        gameCategoryButton.amount = amountUp;
        gameCategoryButton.up = 0;
        gameCategoryButton.isUp = true;
        gameCategoryButton.num = num;
        
        // The token hides itself once the button has its values and carries on the animation.
        this.gameObject.SetActive(false);

    }
}
