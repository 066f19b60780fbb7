/*
 * On each transfer pass, every flower that has reached life 3 and has not yet produced its result
 * gets FlowerLifeUpdate called once. createdFlower is set first, so this fires only once per
 * flower.
 */
using UnityEngine;

public class GTrFlower : GITransfer
{
    public override bool Transfer()
    {
        bool hasChange = false;

        if (MgrGame.Instance.flowerList.Count > 0)
        {
            for (int i = 0; i < MgrGame.Instance.flowerList.Count; ++i)
            {
                GFlower flower = MgrGame.Instance.flowerList[i];
                if (flower.life == 3 && !flower.createdFlower)
                {
                    flower.createdFlower = true;
                    flower.FlowerLifeUpdate(flower.GetComponent<GIElement>());
                    hasChange = true;
                }
            }
        }

        return hasChange;
    }
}
