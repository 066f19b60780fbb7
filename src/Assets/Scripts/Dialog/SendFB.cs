/*
 * Lets the user pick friends from a two-column table and returns the picks through eventResult.
 * SetFriends splits the friend list into rows of account slots plus a parallel array of check
 * states, all checked at first. Master-toggle changes fan out to every state and to the visible
 * cells. Cell changes update the states and set the master toggle to match. OnSend passes the
 * checked accounts, OnClose passes null, and both destroy the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class SendFB : SaDialog, UITableViewDelegate, UITableViewDataSource
{
    private const int columns = 2;

    public Text title;
    public Text description;
    public Button send;
    public Toggle toggle;

    public GameObject prefabCell;
    public UITableView tableview;

    public OnSendFBResult eventResult;

    /// <summary>
    /// states[row][col] parallels data[row][col]; padding slots hold null and false.
    /// </summary>
    bool[][] states;
    SaAccount[][] data;
    /// <summary>
    /// False while code assigns toggle.isOn, so OnCheckAll skips the bulk update for those changes.
    /// </summary>
    bool bFromUser = true;

    protected new void Awake()
    {
        base.Awake();

        tableview.Delegate = this;
        tableview.Datasource = this;
    }

    protected new void Start()
    {
        base.Start();

        // Both calls read data, so SetFriends has to run before Start for the buttons to reflect
        // the friends.
        UpdateSendState();

        UpdateToggleState();
    }

    public void SetFriends(SaAccount[] friends)
    {
        // A null or empty list leaves data and states null, which NumberOfCells treats as no rows.
        if (friends != null && friends.Length > 0)
        {
            description.gameObject.SetActive(false);
            int count = friends.Length;
            // Rows round up. 5 friends give 5/2 = 2 rows, plus 1 for the remainder, so 3 rows; the
            // last row is [fifth friend, null] with states [true, false].
            int rows = count / columns;
            if (count % columns != 0)
                rows = rows + 1;
            states = new bool[rows][];
            data = new SaAccount[rows][];
            for (int i = 0; i < rows; i++)
            {
                bool[] bs = new bool[columns];
                SaAccount[] acs = new SaAccount[columns];
                for (int j = 0; j < columns; j++)
                {
                    int index = i * columns + j;
                    if (index < count)
                    {
                        bs[j] = true;
                        acs[j] = friends[index];
                    }
                    else
                    {
                        break;
                    }
                }

                data[i] = acs;
                states[i] = bs;
            }
        }
    }

    public bool CheckState()
    {
        return toggle.isOn;
    }

    public void CheckAll()
    {
        // isOn is assigned only when it would change.
        if (!toggle.isOn)
        {
            toggle.isOn = true;
        }
    }

    public void UnCheckAll()
    {
        if (toggle.isOn)
        {
            toggle.isOn = false;
        }
    }

    public void OnClose()
    {
        SaUIMgr.Current.PlayButtonSound();

        // null here distinguishes closing from OnSend, which passes an array.
        if (eventResult != null) eventResult(null);

        Destroy(gameObject);
    }

    public void OnCheckAll(bool _ununsed = false)
    {
        if (bFromUser)
        {
            SaUIMgr.Current.PlayButtonSound();

            if (states != null)
            {
                bool bState = toggle.isOn;
                for (int i = 0; i < states.Length; i++)
                {
                    bool[] cellState = states[i];
                    for (int n = 0; n < cellState.Length; n++)
                    {
                        // Padding slots stay false even when checking all.
                        cellState[n] = bState && data[i][n] != null;
                    }
                }

                // Only the cells currently in view are refreshed; other rows get the new states
                // when CellForIndex builds them.
                UITableViewCell headCell = tableview.HeadCellInSight();
                if (null != headCell)
                {
                    UITableViewCell tailCell = tableview.TailCellInSight();
                    for (int i = headCell.index; i <= tailCell.index; i++)
                    {
                        FriendCell cell = (FriendCell)tableview.CellAtIndex(i);
                        cell.SetData(data[i]);
                        cell.SetCheckState(states[i]);
                    }
                }
            }
        }

        // Runs outside the bFromUser check, so a code-driven toggle change that reaches this
        // method still refreshes the send button.
        UpdateSendState();
    }

    void UpdateSendState()
    {
        // With the toggle on, the button is enabled whenever there are friends. With it off, the
        // button is enabled unless every real slot is unchecked; e.g. one of three checked enables
        // it.
        if (toggle.isOn)
        {
            send.interactable = null != data;
        }
        else
        {
            send.interactable = !CheckAll(false);
        }
    }

    void UpdateToggleState()
    {
        if (data == null)
        {
            bFromUser = false;
            toggle.isOn = false;
            bFromUser = true;

            toggle.interactable = false;
        }
    }

    /// <summary>
    /// Returns true when every non-null slot equals flag. Padding slots and null states count as
    /// matching, so with no friends both CheckAll(true) and CheckAll(false) return true.
    /// </summary>
    bool CheckAll(bool flag)
    {
        if (states != null)
        {
            for (int i = 0; i < states.Length; i++)
            {
                bool[] sts = states[i];
                for (int n = 0; n < sts.Length; n++)
                {
                    if (sts[n] != flag && data[i][n] != null)
                        return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Collects checked accounts row by row, left to right. Returns null when SetFriends never
    /// built states.
    /// </summary>
    SaAccount[] GetCheckAccount()
    {
        if (states != null)
        {
            System.Collections.Generic.List<SaAccount> accs = new System.Collections.Generic.List<SaAccount>();
            for (int i = 0; i < states.Length; i++)
            {
                bool[] sts = states[i];
                for (int n = 0; n < sts.Length; n++)
                {
                    if (sts[n] == true)
                    {
                        accs.Add(data[i][n]);
                    }
                }
            }
            return accs.ToArray();
        }
        return null;
    }

    void OnCellStateChanged(FriendCell cell)
    {
        // cell.index is the row index, so the row's toggles are copied straight into its states.
        Toggle[] ts = cell.toggles;
        for (int i = 0; i < ts.Length; i++)
            states[cell.index][i] = ts[i].isOn;

        bool allCheck = CheckAll(true);

        // The toggle assignment is wrapped in bFromUser so it does not overwrite every state. The
        // else branch refreshes the send button when the master toggle stays as it was.
        if (allCheck != toggle.isOn)
        {
            bFromUser = false;
            toggle.isOn = allCheck;
            bFromUser = true;
        }
        else
        {
            UpdateSendState();
        }
    }

    public void OnSend()
    {
        SaUIMgr.Current.PlayButtonSound();

        SaAccount[] accs = GetCheckAccount();
        if (eventResult != null) eventResult(accs);

        Destroy(gameObject);
    }

    // -------------------- interface implementation ----------------
    void UITableViewDelegate.OnScrollChanged(Vector2 pos)
    {
    }

    float UITableViewDelegate.HeightForIndex(UITableView tableview, int index)
    {
        return 112;
    }

    uint UITableViewDataSource.NumberOfCells(UITableView tableview)
    {
        if (data != null)
            return (uint)data.Length;

        return 0;
    }

    UITableViewCell UITableViewDataSource.CellForIndex(UITableView tableview, int index)
    {
        FriendCell cell = (FriendCell)tableview.DequeueReusableCell();
        if (null == cell)
        {
            GameObject go = Instantiate(prefabCell);
            cell = go.GetComponent<FriendCell>();
            cell.checkStateChanged = OnCellStateChanged;
        }

        // Data and states are applied on every call because cells are reused across rows.
        cell.SetData(data[index]);
        cell.SetCheckState(states[index]);

        return cell;
    }
}
