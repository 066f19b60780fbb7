/*
 * Moves one element along a path of board cells: InitMove turns the cells into world points,
 * StartSegment times each leg, and Update lerps along the legs in turn. A fall that starts within
 * 0.05 s of this object's last arrival counts as a chain and moves faster per cell. Arrive then
 * unlocks the element and may play the fall sound.
 */
using System.Collections.Generic;
using UnityEngine;

// Moves a falling element along board cells (gravity, spawn, portal), then unlocks it.
public class ElementMoveCtrl : MonoBehaviour
{
    private GIElement element;
    private List<Vector3> points = new List<Vector3>();
    private int jumpIndex = -1;     // portal: the point reached by a jump
    private int pointIndex;
    private Vector3 segFrom;
    private float segTime;
    private float segElapsed;
    private bool isMoving = false;
    /// <summary>
    /// Arrive stores this time and InitMove compares against it; chainNum counts falls started
    /// right after an arrival, and StartSegment uses it to shorten the time per cell.
    /// </summary>
    private float lastArriveTime = -1f;
    private int chainNum = 0;

    // cellPath: (row, column) cells, the last one is the target; isDoorTrans: through a portal.
    public void InitMove(List<Vector2> cellPath, bool isDoorTrans)
    {
        element = GetComponent<GIElement>();
        MgrGame mgr = MgrGame.Instance;
        points.Clear();
        jumpIndex = -1;
        if (cellPath == null || cellPath.Count == 0 || mgr == null)
        {
            return;
        }
        Vector2 last = cellPath[cellPath.Count - 1];
        Vector3 target = mgr.seats[(int)last.x][(int)last.y].position;
        target.z = transform.position.z;
        float cell = GUtils.GetCellSize();
        if (isDoorTrans)
        {
            // down into the entry portal, then out of the exit portal
            Vector2 first = cellPath[0];
            Vector3 from = mgr.seats[(int)first.x][(int)first.y].position;
            // Example with cell size 1: the entry seat is at (0,5) and the target at (3,0). The
            // object goes down to (0,4), is then placed at (3,1), and falls one cell to the
            // target.
            points.Add(new Vector3(from.x, from.y - cell, target.z));
            points.Add(new Vector3(target.x, target.y + cell, target.z));
            jumpIndex = 1;
        }
        else
        {
            // Inner cells become points, and a cell equal to the one before it is skipped; the
            // first cell is where the object starts, and the target is added after the loop.
            for (int i = 1; i < cellPath.Count - 1; i++)
            {
                if (cellPath[i] != cellPath[i - 1])
                {
                    Transform seat = mgr.seats[(int)cellPath[i].x][(int)cellPath[i].y];
                    if (seat != null)
                    {
                        points.Add(new Vector3(seat.position.x, seat.position.y, target.z));
                    }
                }
            }
        }
        points.Add(target);

        // falling on without a pause speeds up
        if (Time.time - lastArriveTime < 0.05f)
        {
            chainNum++;
        }
        else
        {
            chainNum = 0;
        }
        pointIndex = 0;
        isMoving = true;
        StartSegment();
    }

    private void StartSegment()
    {
        // At the jump point the object is placed, not moved, and the leg runs on to the following
        // point.
        if (pointIndex == jumpIndex)
        {
            transform.position = points[pointIndex];
            pointIndex++;
        }
        segFrom = transform.position;
        Vector3 to = points[pointIndex];
        float dis = Vector3.Distance(new Vector3(segFrom.x, segFrom.y, 0), new Vector3(to.x, to.y, 0));
        // Example: with downTime 0.1 and downTimeDis 0.01, chainNum 2 gives 0.08 s per cell, and
        // the 0.08 floor then holds for any longer chain.
        float cellTime = Mathf.Max(GData.downTime - GData.downTimeDis * chainNum, 0.08f);
        // A 2.5-cell leg at 0.08 s per cell lasts 0.2 s; the 0.02 floor keeps segElapsed / segTime
        // in Update from dividing by zero on a zero-length leg.
        segTime = Mathf.Max(cellTime * dis / GUtils.GetCellSize(), 0.02f);
        segElapsed = 0f;
    }

    void Update()
    {
        if (!isMoving)
        {
            return;
        }
        segElapsed += Time.deltaTime;
        float t = Mathf.Clamp01(segElapsed / segTime);
        transform.position = Vector3.Lerp(segFrom, points[pointIndex], t);
        if (t < 1f)
        {
            return;
        }
        pointIndex++;
        if (pointIndex < points.Count)
        {
            StartSegment();
            return;
        }
        Arrive();
    }

    private void Arrive()
    {
        isMoving = false;
        lastArriveTime = Time.time;
        GUtils.SetCandyMask(gameObject, "Default");
        if (element != null)
        {
            element.ResetObjPos();
            element.isLogicLock = false;
        }
        MgrGame mgr = MgrGame.Instance;
        if (mgr != null && mgr.canPlayDownAudio && SaUIMgr.Current != null && SaUIMgr.Current.gameSound.Length > GData.SoundFruitDown)
        {
            // Clearing the flag before playing keeps elements that arrive together from playing
            // the sound more than once.
            mgr.canPlayDownAudio = false;
            SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundFruitDown]);
            mgr.ChangeDownAudioFlag(0.1f);
        }
    }

    void OnDisable()
    {
        // put back in a pool while falling: forget the move
        isMoving = false;
    }
}
