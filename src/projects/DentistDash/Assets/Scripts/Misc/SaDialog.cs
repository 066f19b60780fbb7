/*
 * Dialog base that can hide the banner ad while it is enabled and show it again when it is
 * disabled. It announces its Start and OnDestroy through a static event.
 */
using UnityEngine;

public delegate void OnSaDialogMessage(SaDialog dialog, string message);

public class SaDialog : UIDialog
{
	public static event OnSaDialogMessage eventMessage;

	public bool hideAD = false;
    private DDBannerData bannerData;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();

		if (eventMessage != null)
		{
			eventMessage(this, "Start");
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();

		this._HideAD();
	}

	/// <summary>
	/// Shows the banner again only if it was visible when this dialog hid it, using the snapshot
	/// saved at that time.
	/// </summary>
	protected override void OnDisable()
	{
		base.OnDisable();

		// restore ad status
        if (this.hideAD)
		{
			if (bannerData.visible)
			{
                DDJni.ShowAD(true, bannerData.top, bannerData.token, bannerData.tracker);
			}
		}
    }

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (eventMessage != null)
		{
			eventMessage(this, "OnDestroy");
		}
    }

	private void _HideAD()
	{
		if (this.hideAD)
		{
			bannerData = DDJni.banner;
			if (bannerData.visible)
			{
			    DDJni.ShowAD(false, bannerData.top, bannerData.token, bannerData.tracker);
			}
		}
    }

	/// <summary>
	/// Turns hiding on for a dialog that is already open and hides the banner at once; later calls
	/// do nothing.
	/// </summary>
	protected void ForceHideAD()
	{
		if (!this.hideAD)
		{
			this.hideAD = true;
			this._HideAD();
        }
    }
}
