using UnityEngine;

// Flies a collect icon to its task on the task bar (MrgGameTask moves it every 0.07 s),
// then calls setUiNum on it.
public class UiGameObjectMoveCtrl : MonoBehaviour
{
    private const float flyTime = 0.6f;

    private Vector3 flyFrom;
    private Vector3 flyTo;
    private float flyStart;
    private float flyDelay;
    private bool isFlying = false;

    // Tooth icons leave one after another (index of total).
    public void SetUiGObjVarible(Vector3 toPos, int index, int total)
    {
        SetObjFlyVarible(toPos);
        // Each icon waits 0.08 s per place, so the third of five (index 2) leaves after 0.16 s.
        flyDelay = 0.08f * Mathf.Clamp(index, 0, Mathf.Max(total, 0));
    }

    public void SetObjFlyVarible(Vector3 toPos)
    {
        flyFrom = transform.position;
        flyTo = toPos;
        flyStart = Time.time;
        // Cleared here so a plain fly leaves at once; SetUiGObjVarible sets it afterwards.
        flyDelay = 0f;
        isFlying = true;
        // Checked so a restarted fly isn't moved twice per tick.
        if (!MrgGameTask.Instance.uiObjMoveList.Contains(this))
        {
            MrgGameTask.Instance.uiObjMoveList.Add(this);
        }
    }

    public void MoveUiGameObjProcess()
    {
        if (!isFlying)
        {
            return;
        }
        float t = Mathf.Clamp01((Time.time - flyStart - flyDelay) / flyTime);
        // ease in: slow start, fast arrival
        transform.position = Vector3.Lerp(flyFrom, flyTo, t * t);
        if (t >= 1f)
        {
            isFlying = false;
            MrgGameTask.Instance.RemoveUiObjFromList(this);
            gameObject.SendMessage("setUiNum");
        }
    }
}
