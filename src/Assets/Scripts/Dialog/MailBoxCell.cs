/*
 * Table cell with text, button and avatar. OnButton plays a sound and passes the cell to
 * buttonDelegate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class MailBoxCell : UITableViewCell
{
    public Text content;
    public Button button;

    public UIWebImage avatar;

    public OnCellButton buttonDelegate;

    void Start()
    {
    }

    public void OnButton()
    {
        SaUIMgr.Current.PlayButtonSound();

        if (buttonDelegate != null) buttonDelegate(this);
    }
}
