using UnityEngine;

public class GTrGrassCutter : GITransfer
{
    /// <summary>
    /// Indexed by direction: 0 for Up, 1 for Down, 2 for Left and 3 for Right.
    /// </summary>
    public Sprite[] eleSprite;
    public GSeatPass dir = GSeatPass.Up;
    public int colorIndex;
    public int needEle;
    public GameObject gressBar;
    [HideInInspector]
    public int getElemNum;
    [HideInInspector]
    public int row;
    [HideInInspector]
    public int column;
    [HideInInspector]
    Vector3 movePos = new Vector3();

    void Start()
    {
        Vector3 pos = transform.position;
        Vector3 outPos;
        // Snaps the placed position to a slot outside the field and records its row and column,
        // which the sweep then steps from.
        GUtils.CalcIndexOutFeild(ref pos, out row, out column, out outPos);
        transform.position = outPos;
        setGrassCutterPic();
        SetCutterProgress();
    }

    public void SetCutterProgress()
    {
        // Collected over needed, computed in float so it does not truncate; for example, 3 of 6
        // gives a scale of 0.5 on x and y.
        float size = getElemNum * 1.0f / needEle;
        gressBar.transform.localScale = new Vector3(size, size, 0f);
    }

    public void SetProgress(float time)
    {
        getElemNum++;
        // The count rises at once, but the bar redraws only after the given delay.
        this.Invoke("SetCutterProgress", time);
    }

    void setGrassCutterPic()
    {
        SpriteRenderer sp = gameObject.GetComponent<SpriteRenderer>();
        int index = 0;
        if (dir == GSeatPass.Down)
        {
            index = 1;
        }
        else if (dir == GSeatPass.Left)
        {
            index = 2;
        }
        else if (dir == GSeatPass.Right)
        {
            index = 3;
        }

        sp.sprite = eleSprite[index];
    }

    /// <summary>
    /// Clears the cutter's own cell at delay 0, then steps cell by cell in its direction, clearing
    /// each with a delay 0.15 s larger per step. It updates row, column and movePos as it goes and
    /// returns the total time. For a cutter at row -1 moving Down where rows 0 to 2 hold seats and
    /// row 3 is off the board or has no seat, four steps run: it ends at row 3 and returns 0.6.
    /// </summary>
    float GetGrassCutCanMoveTime()
    {
        bool isCanMove = true;
        float timeMoveTo = 0.0f;
        Vector3 curPos = transform.position;
        GUtils.RemovePosElement(row, column, timeMoveTo);

        bool hasMove = false;
        while (isCanMove)
        {
            if (hasMove)
            {
                // Bounds are tested before seats is indexed, so the short-circuit keeps the access
                // in range. The test is skipped on the first step because the cutter starts
                // outside the board.
                if (row < 0 || row >= GData.rows || column < 0 || column >= GData.columns || MgrGame.Instance.seats[row][column] == null)
                {
                    isCanMove = false;
                }
            }

            if (isCanMove)
            {
                timeMoveTo += 0.15f;
                if (dir == GSeatPass.Up)
                {
                    row -= 1;
                    movePos = new Vector3(curPos.x, curPos.y + GData.eleLength, curPos.z);
                }
                else if (dir == GSeatPass.Down)
                {
                    row += 1;
                    movePos = new Vector3(curPos.x, curPos.y - GData.eleLength, curPos.z);
                }
                else if (dir == GSeatPass.Left)
                {
                    column -= 1;
                    movePos = new Vector3(curPos.x - GData.eleLength, curPos.y, curPos.z);
                }
                else if (dir == GSeatPass.Right)
                {
                    column += 1;
                    movePos = new Vector3(curPos.x + GData.eleLength, curPos.y, curPos.z);
                }

                GUtils.RemovePosElement(row, column, timeMoveTo);

                hasMove = true;
                curPos = movePos;
            }
        }

        return timeMoveTo;
    }

    public override bool Transfer()
    {
        if (getElemNum >= needEle)
        {
            float delayTime = GetGrassCutCanMoveTime();
            // Moves linearly to the end position over the total delay, keeping pace with the
            // staggered cell clears.
            GAniMoveToPos mov = new GAniMoveToPos(movePos, gameObject, delayTime, "linear");
            MgrGame.Instance.AddAnimate(mov);
            // Removes the first entry in the manager's cutter list that is this instance.
            for (int i = 0; i < MgrGame.Instance.cutters.Count; i++)
            {
                if (MgrGame.Instance.cutters[i] == this)
                {
                    MgrGame.Instance.cutters.RemoveAt(i);
                    break;
                }
            }
            //MgrGame.Instance.RemoveTransfer(this);
            getElemNum = 0;
            // Destroyed at 1.2 times the move time, leaving a margin after the move ends.
            this.Invoke("DestoryTrans", delayTime * 1.2f);
            return true;
        }

        return false;
    }

    public void DestoryTrans()
    {
        Destroy(gameObject);
    }
}
