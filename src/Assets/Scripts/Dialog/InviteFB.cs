/*
 * Invite dialog whose button, wired in Start, forwards this dialog to inviteDelegate. OnDismiss
 * destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class InviteFB : SaDialog
{
    public Button button;

    public OnInvite inviteDelegate;

    protected new void Start()
    {
        base.Start();

        button.onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        if (inviteDelegate != null) inviteDelegate(this);
    }

    public void OnDismiss()
    {
        Destroy(gameObject);
    }
}
