/*
 * Lists mail in a table whose row 0 is a fixed invite row; rows 1 onward map to mails[index - 1].
 * Awake shows the cached mail list, Start asks SaMailData to read mail, and OnMails reloads when a
 * successful result changes the mail count. Clicking a row or the all button sends lives for heart
 * requests, credits coin and heart attachments, deletes the handled mails and reloads. The last
 * scroll offset reported by the table is reapplied after each reload.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class MailBox : SaDialog, UITableViewDelegate, UITableViewDataSource
{
    public Text title;
    public Button allButton;

    public GameObject prefabCell;
    public UITableView tableview;

    public ButtonState stateAll;
    public ButtonState stateSendAll;
    public ButtonState stateAcceptAll;

    /// <summary>
    /// Refreshed from SaMailData in Awake and ReloadData. A null array is treated as no mail.
    /// </summary>
    SaMail[] mails;

    /// <summary>
    /// Last scroll position from OnScrollChanged, reapplied by ReloadData.
    /// </summary>
    Vector2 offset = Vector2.zero;

    protected new void Awake()
    {
        base.Awake();

        tableview.Delegate = this;
        tableview.Datasource = this;

        mails = SaMailData.ShareInstance.Mails;

        UpdateButton();
    }

    protected new void Start()
    {
        base.Start();

        SaMailData.ShareInstance.ReadMail();
    }

    protected new void OnEnable()
    {
        base.OnEnable();

        // Subscribed only while enabled, and removed in OnDisable, so a hidden or destroyed dialog
        // gets no mail events.
        SaMailData.ShareInstance.eventMail += OnMails;
    }

    protected new void OnDisable()
    {
        base.OnDisable();

        SaMailData.ShareInstance.eventMail -= OnMails;
    }

    void OnMails(SaMail[] mails, bool success)
    {
        // Compares the incoming count with the shown count. A failed read, or one with equal
        // length (e.g. 3 shown and 3 received), does not reload.
        int deleteLength = mails != null ? mails.Length : 0;
        int beforeLength = this.mails != null ? this.mails.Length : 0;

        if (!success || deleteLength == beforeLength)
        {
            return;
        }

        // ReloadData reads SaMailData.ShareInstance.Mails, not the parameter.
        ReloadData();
    }

    void UpdateButton()
    {
        // A mail counts toward bAllAccept only when the heart-request branch did not fire for it.
        // The scan stops once both flags are set.
        bool bAllSend = false;
        bool bAllAccept = false;

        if (mails != null)
        {
            for (int i = 0; i < mails.Length; i++)
            {
                if (!bAllSend && mails[i].type == SaMailType.SaMailTypeHeartReq)
                {
                    bAllSend = true;
                }
                else if (!bAllAccept && mails[i].attachments != null)
                {
                    bAllAccept = true;
                }

                if (bAllSend && bAllAccept)
                    break;
            }
        }

        // Both flags select stateAll, requests alone select stateSendAll, and attachments alone
        // select stateAcceptAll. With neither flag the button is hidden.
        if (bAllSend || bAllAccept)
        {
            allButton.gameObject.SetActive(true);
            if (bAllSend && bAllAccept)
            {
                stateAll.SetButtonState(allButton);
            }
            else if (bAllSend)
            {
                stateSendAll.SetButtonState(allButton);
            }
            else
            {
                stateAcceptAll.SetButtonState(allButton);
            }
        }
        else
        {
            allButton.gameObject.SetActive(false);
        }
    }

    public void OnClose()
    {
        SaUIMgr.Current.PlayButtonSound();

        Destroy(gameObject);
    }

    /// <summary>
    /// Credits each coin and heart attachment to the user totals and returns true if at least one
    /// was credited. Other attachment types are skipped, and null attachments return false.
    /// Example: a coin 5 and a heart 1 add 5 coins and 1 heart.
    /// </summary>
    public bool AcceptAttachment(SaMail mail)
    {
        bool bAccept = false;
        SaMailAttachment[] ats = mail.attachments;
        if (ats != null)
        {
            for (int i = 0; i < ats.Length; i++)
            {
                SaMailAttachment at = ats[i];
                if (at.type == SaMailAttachmentType.SaMailAttachmentTypeCoin)
                {
                    UIUserDatasMgr.SetCoin(UIUserDatasMgr.GetInstance().Coins + at.num);
                    bAccept = true;
                }
                else if (at.type == SaMailAttachmentType.SaMailAttachmentTypeHeart)
                {
                    UIUserDatasMgr.SetHeart(SaGameData.ShareInstance.Hearts + at.num);
                    bAccept = true;
                }
            }
        }

        return bAccept;
    }

    void ReloadData()
    {
        mails = SaMailData.ShareInstance.Mails;

        UpdateButton();

        tableview.ReloadData();

        // Offsets within 1 unit of zero are not reapplied.
        if (Mathf.Abs(offset.y) > 1f)
        {
            tableview.ScrollToOffset(offset);
        }
    }

    public void OnAll()
    {
        SaUIMgr.Current.PlayButtonSound();

        List<SaMail> needDeleteMails = new List<SaMail>();

        // Heart requests are gathered first so all their senders get lives in one SendMailGive
        // call.
        for (int i = 0; i < mails.Length; i++)
        {
            if (mails[i].type == SaMailType.SaMailTypeHeartReq)
            {
                needDeleteMails.Add(mails[i]);
            }
        }

        if (needDeleteMails.Count > 0)
        {
            string[] strArray = new string[needDeleteMails.Count];
            for (int i = 0; i < needDeleteMails.Count; i++)
            {
                // Every heart request must be a SaMailUser with a user, since its uid is read
                // directly.
                SaMailUser mail = needDeleteMails[i] as SaMailUser;
                strArray[i] = mail.user.uid;
            }

            SaMailData.ShareInstance.SendMailGive(strArray);
        }

        // Mail with attachments joins the delete list only when AcceptAttachment credited
        // something. Mail whose attachments are all other types stays.
        for (int j = 0; j < mails.Length; j++)
        {
            if (mails[j].attachments != null)
            {
                if (AcceptAttachment(mails[j]))
                    needDeleteMails.Add(mails[j]);
            }
        }

        // Deletion and reload happen only when something was sent or accepted.
        if (needDeleteMails.Count > 0)
        {
            SaMailData.ShareInstance.DeleteMail(needDeleteMails.ToArray());

            ReloadData();
        }
    }

    public void OnCellButton(MailBoxCell cell)
    {
        // Row 0 is the invite row, so mail rows are offset by one.
        if (cell.index > 0)
        {
            SaMail mail = mails[cell.index - 1];
            if (mail.type != SaMailType.SaMailTypeSystem)
            {
                SaMailUser userMail = mail as SaMailUser;
                if (mail.type == SaMailType.SaMailTypeHeartReq)
                {
                    SaMailData.ShareInstance.SendMailGive(new string[] { userMail.user.uid });
                }
            }

            // Each clicked mail is deleted, whether or not it had anything to credit.
            AcceptAttachment(mail);
            SaMailData.ShareInstance.DeleteMail(new SaMail[] { mail });

            ReloadData();
        }
        else
        {
            SaUIMgr.Current.ShowFBInviteDialog();
        }
    }

    // ------------------- interface implementation --------------------
    void UITableViewDelegate.OnScrollChanged(Vector2 pos)
    {
        offset = pos;
    }

    float UITableViewDelegate.HeightForIndex(UITableView tableview, int index)
    {
        return 120;
    }

    uint UITableViewDataSource.NumberOfCells(UITableView tableview)
    {
        // One extra row for the invite entry; with no mail, only that row exists.
        if (mails != null) return (uint)mails.Length + 1;
        return 1;
    }

    UITableViewCell UITableViewDataSource.CellForIndex(UITableView tableview, int index)
    {
        MailBoxCell cell = (MailBoxCell)tableview.DequeueReusableCell();
        // Only new cells get the button delegate; reused cells keep the one set when they were
        // created.
        if (null == cell)
        {
            GameObject go = Instantiate(prefabCell);
            cell = go.GetComponent<MailBoxCell>();
            cell.buttonDelegate = OnCellButton;
        }

        if (index > 0)
        {
            SaMail mail = mails[index - 1];
            if (mail.type != SaMailType.SaMailTypeSystem)
            {
                if (mail.type == SaMailType.SaMailTypeHeartReq)
                {
                    SaUIMgr.Current.stateFBSend.SetButtonState(cell.button);
                }
                else
                {
                    SaUIMgr.Current.stateFBAccept.SetButtonState(cell.button);
                }
                SaMailUser userMail = (mail as SaMailUser);
                if (userMail != null && userMail.user != null)
                {
                    // Swaps in the placeholder icon and the new URL only when the picture URL
                    // differs from the cell's current one. A reused cell drops its earlier
                    // texture, while a cell already showing this sender is left alone.
                    if (cell.avatar.url == null || !cell.avatar.url.Equals(userMail.user.picture))
                    {
                        cell.avatar.image.texture = SaUIMgr.Current.iconUser;
                        cell.avatar.URL = userMail.user.picture;
                    }

                    if (mail.type == SaMailType.SaMailTypeHeartReq)
                    {
                        cell.content.text = string.Format("{0} ask you for one life.", userMail.user.name);
                    }
                    else
                    {
                        cell.content.text = string.Format("{0} send one life to you.", userMail.user.name);
                    }
                }
                else
                {
                    cell.content.text = string.Empty;
                    cell.avatar.image.texture = SaUIMgr.Current.iconUser;
                }
            }
            else
            {
                cell.avatar.image.texture = SaUIMgr.Current.iconSys;
                SaUIMgr.Current.stateFBAccept.SetButtonState(cell.button);

                SaMailSystem sysMail = mail as SaMailSystem;

                // System mail text uses only the first attachment, so these mails need at least
                // one. An unknown attachment type leaves rewardName null, which string.Format
                // prints as empty.
                SaMailAttachment at = mail.attachments[0];
                string rewardName = null;
                if (at.type == SaMailAttachmentType.SaMailAttachmentTypeCoin)
                {
                    rewardName = "coins";
                }
                else if (at.type == SaMailAttachmentType.SaMailAttachmentTypeHeart)
                {
                    rewardName = "lives";
                }

                if (sysMail.subType == SaMailSystemType.SaMailSystemTypeRewardShare)
                {
                    cell.content.text = string.Format("Thank you for sharing, please accept {0} {1}!", at.num, rewardName);
                }
                else if (sysMail.subType == SaMailSystemType.SaMailSystemTypeRewardLogin)
                {
                    cell.content.text = string.Format("Successful login to Facebook, get {0} {1}!", at.num, rewardName);
                }
                else if (sysMail.subType == SaMailSystemType.SaMailSystemTypeRewardInvited)
                {
                    cell.content.text = string.Format("Get facebook invitation promotional code, give you a reward of {0} {1}!", at.num, rewardName);
                }
                else
                {
                    cell.content.text = string.Empty;
                }
            }
        }
        else
        {
            cell.content.text = "Invite friends to the game!";
            cell.avatar.image.texture = SaUIMgr.Current.iconInvite;
            SaUIMgr.Current.stateFBInvite.SetButtonState(cell.button);
        }

        return cell;
    }

}
