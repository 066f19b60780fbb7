using UnityEngine;

// Plays an element's Animator states; after "vanish" the element object is put away.
public class ElementAniCtrl : MonoBehaviour
{
    public Animator animator;
    [HideInInspector]
    public LineControl lastLine;

    private const float vanishTime = 0.4f;
    private bool isVanishing = false;

    void Awake()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
    }

    // state: Animator state name; clipPath: the clip asset it plays (animation/...).
    public void PlayAnimation(string state, string clipPath)
    {
        if (animator != null)
        {
            animator.enabled = true;
            animator.Play(state);
        }
        if (state == "vanish")
        {
            if (!isVanishing)
            {
                isVanishing = true;
                Invoke("VanishEnd", vanishTime);
            }
        }
        else if (isVanishing)
        {
            // reused from the pool (InitElement plays Idle)
            isVanishing = false;
            CancelInvoke("VanishEnd");
        }
    }

    private void VanishEnd()
    {
        if (!isVanishing)
        {
            return;
        }
        isVanishing = false;
        GIElement element = GetComponent<GIElement>();
        MgrGame mgr = MgrGame.Instance;
        if (element != null && mgr != null && element.row >= 0 && element.row < GData.rows
            && element.column >= 0 && element.column < GData.columns)
        {
            // still on the board: it was not removed, keep it
            System.Collections.Generic.List<GIElement> list = mgr.elements[element.row][element.column];
            if (list != null && list.Contains(element))
            {
                return;
            }
        }
        lastLine = null;
        GBombs bomb = element as GBombs;
        if (bomb != null && bomb.typeIndex == 2 && mgr != null)
        {
            // the flask's lines are done (LineControl): the board goes on
            mgr.magicBreakTrans = false;
        }
        if (element != null && element.GetType() == typeof(GElement) && mgr != null && mgr.candyPool != null)
        {
            mgr.candyPool.PutObject(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
