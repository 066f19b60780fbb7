/*
 * Shows one table row of friend slots, each with a name, avatar, toggle and container. User toggle
 * changes play a sound and call checkStateChanged; changes made by SetCheckState do neither.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendCell : UITableViewCell
{
    public Text[] names;
    public Toggle[] toggles;
    public UIWebImage[] avatars;
    public GameObject[] subCells;
    public OnCheckStateChanged checkStateChanged;

    /// <summary>
    /// Cleared during SetCheckState because assigning Toggle.isOn raises the value-changed event.
    /// </summary>
    bool bFromUser = true;

    public void OnCheckValue(bool _ununsed)
    {
        if (bFromUser)
        {
            SaUIMgr.Current.PlayButtonSound();
            if (checkStateChanged != null) checkStateChanged(this);
        }
    }

    public void SetCheckState(bool[] states)
    {
        bFromUser = false;

        for (int i = 0; i < states.Length; i++)
        {
            toggles[i].isOn = states[i];
        }

        bFromUser = true;
    }

    public void SetData(SaAccount[] friends)
    {
        for (int i = 0; i < friends.Length; i++)
        {
            SaAccount acc = friends[i];
            if (null != acc)
            {
                names[i].text = acc.name;
                avatars[i].URL = acc.picture;
            }

            // A null account hides its slot and leaves the old name and avatar in place.
            subCells[i].SetActive(null != acc);
        }
    }
}
