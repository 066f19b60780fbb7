// Callbacks of the Facebook and mail dialogs and their cells

public delegate void OnCheckStateChanged(FriendCell cell);
public delegate void OnInvite(InviteFB invite);
public delegate void OnCellButton(MailBoxCell cell);
// The checked friends, or null when the dialog was closed
public delegate void OnSendFBResult(SaAccount[] accounts);
