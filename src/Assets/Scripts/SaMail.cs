/*
 * Keeps the player's mailbox, merging mails fetched from the server with system and reward mails
 * created on the device. The device mails are stored in PlayerPrefs under "SaMailData". Reads,
 * sends and deletes go through SaIServer.Current: each call attaches a handler to the matching
 * server event before the request, and the handler detaches itself when the reply comes and raises
 * eventMail, eventMailSent or eventMailDeleted. Local mails are never sent; the reward helpers
 * only build an attachment and add the mail locally. The singleton loads the local mails on first
 * access.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;

public delegate void OnMail(SaMail[] mails, bool success);
public delegate void OnMailSent(JsonData postData, bool success);
public delegate void OnMailDeleted(JsonData postData, bool success);

public class SaMailData
{
	public event OnMail eventMail;
	public event OnMailSent eventMailSent;
	public event OnMailDeleted eventMailDeleted;
	// mails sent and not answered yet: OnSendMail stays on eventSendMail until each answer came
	private int mailsSending = 0;

	private static SaMailData shareInstance;
	/// <summary>
	/// Created lazily, and loads the stored local mails once. While the application is quitting no
	/// instance is made, so callers can get null.
	/// </summary>
	public static SaMailData ShareInstance
	{ 
		get
		{
			if (shareInstance == null && !Platform.UnityMessenger.applicationIsQuitting)
			{
				shareInstance = new SaMailData();
				shareInstance.ReadLocalMail();
			}
			return shareInstance;
		}
    }

	private SaMail[] mails;
	/// <summary>
	/// Local mails come first, then the server mails, which are handed to Utils.CopyArray with
	/// localMails.Count as the first free slot. For example, 2 local and 3 server mails give 5
	/// entries, with the local ones at 0 and 1. When neither list has entries, the raw server field
	/// is returned, which may be null.
	/// </summary>
	public SaMail[] Mails
	{
		get
		{
			if (mails != null && mails.Length > 0 && localMails.Count > 0)
			{
				SaMail[] all = new SaMail[mails.Length + localMails.Count];
				for (int i = 0; i < localMails.Count; ++i)
				{
					all[i] = localMails[i];
				}
				Utils.CopyArray<SaMail>(mails, all, localMails.Count);
				return all;
			}
			else if (localMails.Count > 0)
			{
				return localMails.ToArray();
			}
			return mails;
		}
	}

	/// <summary>
	/// Mails created on the device, kept apart from the server array and saved on each change.
	/// </summary>
	public List<SaMail> localMails = new List<SaMail>();
	/// <summary>
	/// Searches only the server mails and skips null slots. Local mails are never found here, so -1
	/// also covers a local mail.
	/// </summary>
	public int IndexOfMail(string id)
	{
		if (mails != null)
		{
			for (int i = 0; i < mails.Length; ++i)
			{
				var mail = mails[i];
				if (mail != null && mail._id != null && mail._id.Equals(id))
				{
					return i;
				}
			}
		}
		return -1;
	}

    /// <summary>
    /// The handler is added on each call, and OnReadMail removes it when the reply arrives.
    /// </summary>
    public void ReadMail()
    {
		SaIServer.Current.eventMail += OnReadMail;
		SaIServer.Current.ReadMail();
    }

	/// <summary>
	/// Drops only the server mails; listeners still receive the local ones through Mails. Nothing
	/// is raised when there were no server mails.
	/// </summary>
	public void ClearMail()
	{
		if (mails != null && mails.Length > 0)
		{
			mails = null;

			// notify
			if (eventMail != null)
			{
				eventMail(this.Mails, true);
			}
		}
	}

    /// <summary>
    /// Expects a JSON array of mails and ignores anything else. Entries are appended to localMails.
    /// </summary>
    private void ReadLocalMail()
    {
        string d = PlayerPrefs.GetString("SaMailData");
        if (d != null && d.Length > 0)
        {
            JsonData data = JsonMapper.ToObject(d);
            if (data != null && data.IsArray)
            {
                for (int i = 0; i < data.Count; ++i)
                {
                    localMails.Add(SaMail.Build(data[i]));
                }
            }
        }
    }

    /// <summary>
    /// An empty list is written as "[]" so older stored mails are overwritten. PlayerPrefs.Save
    /// then writes the prefs to disk at once.
    /// </summary>
    private void SaveLocalMail()
    {
		if (localMails.Count > 0)
		{
			JsonData data = new JsonData();
			for (int i = 0; i < localMails.Count; ++i)
			{
				SaMail m = localMails[i];
				data.Add(m.ToJsonData());
			}
			PlayerPrefs.SetString("SaMailData", data.ToJson());
		}
		else
		{
			PlayerPrefs.SetString("SaMailData", "[]");
		}
		PlayerPrefs.Save();
    }

	/// <summary>
	/// Each local addition is stored immediately, and listeners get the whole merged list.
	/// </summary>
	private void AddLocalMail(SaMail mail)
	{
		localMails.Add(mail);
        SaveLocalMail();

        // notify
        if (eventMail != null)
        {
            eventMail(this.Mails, true);
        }
    }

    /// <summary>
    /// Wraps the single mail in a "mails" array, the same request shape the batch senders use. A
    /// mail without a uid is dropped with no request and no event.
    /// </summary>
    public void SendMail(SaMail mail)
    {
        if (mail.uid != null)
        {
            JsonData data = new JsonData();

            JsonData mails = new JsonData();
            mails.Add(mail.ToJsonData());

            data["mails"] = mails;
			// The post-increment tests the count before this request, so the handler is attached
			// only when no send is pending. Two sends in a row give a count of 2 and one
			// subscription, which OnSendMail removes when the count falls back to 0.
			if (mailsSending++ == 0)
				SaIServer.Current.eventSendMail += OnSendMail;
			SaIServer.Current.SendMail(data);
        }
        else
        {
            // mail uid can not be nil
        }
    }

	/// <summary>
	/// The mail stays on the device. When attach is null, attachments is left unset.
	/// </summary>
	public void SendMailSys(SaMailSystemType subType, SaMailAttachment attach)
	{
		SaMailSystem m = new SaMailSystem();
		m.subType = subType;
		if (attach != null)
		{
			m.attachments = new SaMailAttachment[] { attach };
        }
		AddLocalMail(m);
    }

    public void SendMailRewardLogin()
    {
        SaMailAttachment attach = new SaMailAttachment();
        attach.num = 500;
        attach.type = SaMailAttachmentType.SaMailAttachmentTypeCoin;

        SaMailSystem m = new SaMailSystem();
        m.subType = SaMailSystemType.SaMailSystemTypeRewardLogin;
        m.attachments = new SaMailAttachment[] { attach };
        // Of the three reward helpers, only the login reward is given a unique_sign.
        m.unique_sign = m.UniqueSign();

        AddLocalMail(m);
    }

    public void SendMailRewardShare()
    {
        SaMailAttachment attach = new SaMailAttachment();
        attach.num = 200;
        attach.type = SaMailAttachmentType.SaMailAttachmentTypeCoin;

        SaMailSystem m = new SaMailSystem();
        m.subType = SaMailSystemType.SaMailSystemTypeRewardShare;
        m.attachments = new SaMailAttachment[] { attach };

        AddLocalMail(m);
    }

    public void SendMailRewardInvited()
    {
        SaMailAttachment attach = new SaMailAttachment();
        attach.num = 500;
        attach.type = SaMailAttachmentType.SaMailAttachmentTypeCoin;

        SaMailSystem m = new SaMailSystem();
        m.subType = SaMailSystemType.SaMailSystemTypeRewardInvited;
        m.attachments = new SaMailAttachment[] { attach };

        AddLocalMail(m);
    }

    /// <summary>
    /// Builds one heart request mail per uid and sends them all in one server request, each with
    /// the current account as sender.
    /// </summary>
    public void SendMailReq(string[] uids)
    {
        if (uids != null && uids.Length > 0)
        {
            JsonData data = new JsonData();

            JsonData mails = new JsonData();
            for (int i = 0; i < uids.Length; ++i)
            {
                SaMailHeartReq m = new SaMailHeartReq();
                m.uid = uids[i];
                m.user = SaGameData.ShareInstance.account;
                m.unique_sign = m.UniqueSign();

                mails.Add(m.ToJsonData());
            }

            data["mails"] = mails;
			if (mailsSending++ == 0)
				SaIServer.Current.eventSendMail += OnSendMail;
			SaIServer.Current.SendMail(data);
        }
    }

    /// <summary>
    /// Works like SendMailReq, but each mail also carries one heart attachment.
    /// </summary>
    public void SendMailGive(string[] uids)
    {
        if (uids != null && uids.Length > 0)
        {
            JsonData data = new JsonData();

            JsonData mails = new JsonData();
            for (int i = 0; i < uids.Length; ++i)
            {
                SaMailAttachment attach = new SaMailAttachment();
                attach.num = 1;
                attach.type = SaMailAttachmentType.SaMailAttachmentTypeHeart;

                SaMailHeartGive m = new SaMailHeartGive();
                m.uid = uids[i];
                m.unique_sign = m.UniqueSign();
                m.user = SaGameData.ShareInstance.account;
                m.attachments = new SaMailAttachment[] { attach };

                mails.Add(m.ToJsonData());
            }

            data["mails"] = mails;
            if (mailsSending++ == 0)
                SaIServer.Current.eventSendMail += OnSendMail;
            SaIServer.Current.SendMail(data);
        }
    }

	/// <summary>
	/// Removes the given mails from both stores without contacting the server. mails_ must not be
	/// null.
	/// </summary>
	public void DeleteMailLocal(SaMail[] mails_)
	{
		// local mails
		int ic = 0;
		// Server mails matched by _id are nulled in place and counted, then the array is
		// compacted. For example, 4 server mails with 2 matched give a new array of 2 in the old
		// order. Removing all of them sets the field to null, as OnReadMail does for an empty
		// reply.
		for (int j = mails_.Length - 1; j >= 0; --j)
		{
			var l = mails_[j];
			if (l._id != null)
			{
				var li = IndexOfMail(l._id);
				if (li != -1)
				{
					++ic;
					mails[li] = null;
				}
			}
		}
		if (ic > 0)
		{
			int rlen = mails.Length - ic;
			if (rlen > 0)
			{
				var nmails = new SaMail[rlen];
				int idx = 0;
				for (int i = 0; i < mails.Length; ++i)
				{
					if (mails[i] != null)
					{
						nmails[idx++] = mails[i];
					}
				}
				mails = nmails;
			}
			else
			{
				mails = null;
			}
		}

		// Local mails are matched through List.IndexOf rather than by _id. The store is rewritten
		// only when its count changed.
		ic = localMails.Count;
		for (int i = 0; i < mails_.Length; ++i)
		{
			var li = localMails.IndexOf(mails_[i]);
			if (li != -1)
			{
				localMails.RemoveAt(li);
			}
		}
		if (ic != localMails.Count)
		{
			SaveLocalMail();
		}

		// notify
		if (eventMailDeleted != null)
		{
			// Raised with null postData and success true, even when nothing matched.
			eventMailDeleted(null, true);
		}
	}

	/// <summary>
	/// Only mails with an _id are sent for deletion, but every given mail is removed locally at
	/// once. So eventMailDeleted fires here, and fires again when a server request was made and
	/// answered.
	/// </summary>
	public void DeleteMail(SaMail[] mails_)
	{
		if (mails_ != null && mails_.Length > 0)
		{
			JsonData data = new JsonData();

			JsonData mails = new JsonData();
			bool valid = false;
			for (int i = 0; i < mails_.Length; ++i)
			{
				if (mails_[i]._id != null)
				{
					valid = true;

					mails.Add(mails_[i]._id);
                }
			}

			if (valid)
			{
				data["mails"] = mails;
				SaIServer.Current.eventDeleteMail += OnDeleteMail;
				SaIServer.Current.DeleteMail(data);
			}

			// local mails
			DeleteMailLocal(mails_);
		}
		else
		{
            // mail id can not be nil
        }
    }

	#region IServer Call Back
	/// <summary>
	/// A failed reply keeps the old server mails and reports success false. A successful reply
	/// without "mails" also keeps them but reports true. An empty "mails" list clears them to null.
	/// </summary>
	private void OnReadMail(JsonData result, string error, JsonData postData)
	{
		SaIServer.Current.eventMail -= OnReadMail;

		bool success = (result != null && error == null);
		if (success && JsonHelper.ContainsKey(result, "mails"))
		{
			JsonData mailsObj = result["mails"];
			if (mailsObj.Count > 0)
			{
				mails = new SaMail[mailsObj.Count];
				for (int i = 0; i < mailsObj.Count; ++i)
				{
					mails[i] = SaMail.Build(mailsObj[i]);
				}
			}
			else
			{
				mails = null;
			}
		}

		// notify
		if (eventMail != null)
		{
			eventMail(this.Mails, success);
		}
	}

	private void OnSendMail(JsonData result, string error, JsonData postData)
	{
		// Detaches only when the last pending send is answered, matching the count kept by the
		// senders.
		if (--mailsSending == 0)
			SaIServer.Current.eventSendMail -= OnSendMail;

		bool success = (result != null && error == null);

		// notify
		if (eventMailSent != null)
		{
			// The post data from the server reply is handed to listeners unchanged.
			eventMailSent(postData, success);
		}
	}

	private void OnDeleteMail(JsonData result, string error, JsonData postData)
	{
		SaIServer.Current.eventDeleteMail -= OnDeleteMail;

		bool success = (result != null && error == null);

		// notify
		if (eventMailDeleted != null)
		{
			eventMailDeleted(postData, success);
		}
	}
		#endregion
	}
