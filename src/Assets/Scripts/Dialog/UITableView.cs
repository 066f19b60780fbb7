using System.Collections.Generic;
using UnityEngine;

public interface UITableViewDelegate
{
    void OnScrollChanged(Vector2 pos);
    float HeightForIndex(UITableView tableview, int index);
}

public interface UITableViewDataSource
{
    uint NumberOfCells(UITableView tableview);
    UITableViewCell CellForIndex(UITableView tableview, int index);
}

// Vertical list of cells asked from a data source. Every cell is laid out as a child,
// top down from the view's top edge (its RectTransform's sizeDelta.y), moved up by the
// scroll offset; cells removed by a reload are kept hidden for DequeueReusableCell. Cell i is named "Cell<i>".
public class UITableView : MonoBehaviour
{
    public UITableViewDelegate Delegate { get; set; }
    public UITableViewDataSource Datasource { get; set; }

    List<UITableViewCell> cells = new List<UITableViewCell>();
    List<UITableViewCell> reusableCells = new List<UITableViewCell>();
    List<float> cellCentres = new List<float>();    // from the content top
    Vector2 offset = Vector2.zero;
    float contentHeight = 0;
    bool loaded = false;

    void Start()
    {
        if (!loaded)
        {
            ReloadData();
        }
    }

    public void ReloadData()
    {
        loaded = true;
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i] != null)
            {
                cells[i].gameObject.SetActive(false);
                reusableCells.Add(cells[i]);
            }
        }
        cells.Clear();
        cellCentres.Clear();

        contentHeight = 0;
        int count = Datasource != null ? (int)Datasource.NumberOfCells(this) : 0;
        for (int i = 0; i < count; i++)
        {
            float height = Delegate != null ? Delegate.HeightForIndex(this, i) : 0;
            UITableViewCell cell = Datasource.CellForIndex(this, i);
            cell.index = i;
            cell.name = "Cell" + i;
            cell.transform.SetParent(transform, false);
            cell.gameObject.SetActive(true);
            reusableCells.Remove(cell);
            cells.Add(cell);
            cellCentres.Add(contentHeight + height / 2);
            contentHeight += height;
        }
        ScrollTo(offset);
    }

    // Scrolls so that the content point "pos" is at the top of the view
    public void ScrollToOffset(Vector2 pos)
    {
        ScrollTo(pos);
        if (Delegate != null)
        {
            Delegate.OnScrollChanged(offset);
        }
    }

    // A cell hidden by the last reload, or null
    public UITableViewCell DequeueReusableCell()
    {
        while (reusableCells.Count > 0)
        {
            UITableViewCell cell = reusableCells[reusableCells.Count - 1];
            reusableCells.RemoveAt(reusableCells.Count - 1);
            if (cell != null)
            {
                cell.gameObject.SetActive(true);
                return cell;
            }
        }
        return null;
    }

    // All cells are laid out, so every loaded cell counts as in sight
    public UITableViewCell HeadCellInSight()
    {
        return cells.Count > 0 ? cells[0] : null;
    }

    public UITableViewCell TailCellInSight()
    {
        return cells.Count > 0 ? cells[cells.Count - 1] : null;
    }

    public UITableViewCell CellAtIndex(int index)
    {
        return index >= 0 && index < cells.Count ? cells[index] : null;
    }

    float ViewHeight()
    {
        RectTransform rt = transform as RectTransform;
        return rt != null ? rt.sizeDelta.y : 0;
    }

    void ScrollTo(Vector2 pos)
    {
        float maxY = Mathf.Max(0, contentHeight - ViewHeight());
        offset = new Vector2(0, Mathf.Clamp(pos.y, 0, maxY));
        float top = ViewHeight() / 2 + offset.y;
        for (int i = 0; i < cells.Count; i++)
        {
            cells[i].transform.localPosition = new Vector3(0, top - cellCentres[i], 0);
        }
    }
}
