using UnityEngine;

// The spade (ActionPrefab/langtou) or magic wand (ActionPrefab/mobang) striking spadeElemet.
public class HammerAniCtrl : MonoBehaviour
{
    [HideInInspector]
    public GIElement spadeElemet;

    private const float hitTime = 0.4f;
    private Transform root;

    void Start()
    {
        // the instantiated prefab sits beside the element
        root = transform;
        Transform elemParent = spadeElemet != null ? spadeElemet.transform.parent : null;
        while (root.parent != null && root.parent != elemParent)
        {
            root = root.parent;
        }
        Invoke("HammerHit", hitTime);
    }

    private bool IsMagic()
    {
        MgrGame mgr = MgrGame.Instance;
        if (mgr.isUseMagic != mgr.isUseSpade)
        {
            return mgr.isUseMagic;
        }
        return root.name.StartsWith("mobang");
    }

    private void HammerHit()
    {
        MgrGame mgr = MgrGame.Instance;
        if (mgr != null)
        {
            if (IsMagic())
            {
                ChangeElement(mgr);
            }
            else
            {
                // spade: breaks what is on the cell; MgrGame.DoVanish then ends the spade use
                if (spadeElemet != null)
                {
                    GUtils.RemovePosElement(spadeElemet.row, spadeElemet.column, 0f);
                }
                mgr.BeginVanish();
            }
        }
        Destroy(root.gameObject, 0.3f);
    }

    // wand: the fruit becomes a bomb (mostly an area bomb, sometimes a cross bomb)
    private void ChangeElement(MgrGame mgr)
    {
        mgr.isUseMagic = false;
        if (spadeElemet != null && spadeElemet.canChangeByMabic && !spadeElemet.isBomb)
        {
            int level = Random.Range(0, 100) > 70 ? 1 : 0;
            spadeElemet.DeleteElement();
            GUtils.AddBombAnimation(spadeElemet, level, true);
            if (spadeElemet.animatorCtrl != null)
            {
                spadeElemet.animatorCtrl.PlayAnimation("vanish", "animation/Vanish");
            }
            else
            {
                Destroy(spadeElemet.gameObject);
            }
        }
        MrgGameTask.Instance.PropObj[1].GetComponent<PropSet>().RefreshProp();
        // resolve the turn so that the move counts once (MgrGame.WaitingForUser)
        mgr.BeginVanish();
    }
}
