/*
 * Defines mail records and their attachments with JSON conversion for the server mail calls.
 * SaMail.Build picks a subclass from the type field: a SaMailUser for heart requests and gifts, a
 * SaMailSystem for system mail, and null for any other type. It then fills the shared fields _id,
 * type and attachments. UniqueSign forms an identifier from the player's uid, the target uid and
 * the numeric type.
 */
using UnityEngine;

public class SaMailAttachment : SaIJson
{

	public int							id		= 0;
	public int							num		= 0;
	public SaMailAttachmentType			type	= SaMailAttachmentType.SaMailAttachmentTypeHeart;

	public LitJson.JsonData ToJsonData()
	{
		// The enum is written as its int value under the same keys SetJsonData and Build read, so
		// an attachment survives a round trip.
		return new LitJson.JsonData{
			["id"]		= id,
			["num"]		= num,
			["type"]	= (int)type,
		};
	}

	public void SetJsonData(LitJson.JsonData data)
	{
		id		= JsonHelper.GetInt(data, "id");
		num		= JsonHelper.GetInt(data, "num");
		type	= (SaMailAttachmentType)JsonHelper.GetInt(data, "type");
	}

	public static SaMailAttachment Build(LitJson.JsonData data)
	{
		return new SaMailAttachment{
			id		= JsonHelper.GetInt(data, "id"),
			num		= JsonHelper.GetInt(data, "num"),
			type	= (SaMailAttachmentType)JsonHelper.GetInt(data, "type"),
		};
	}
}

public class SaMail : SaIJson
{
	public string			_id				= null;
	public string			uid				= null;	// 要发给的账户
	
	public string			unique_sign		= null;	// 唯一签名
	public SaMailType 		type 			= SaMailType.SaMailTypeDef;

	public SaMailAttachment[]	attachments	= null;	// 附件列表

	// 唯一标识
	public string UniqueSign()
	{
		// For example, player uid p, target uid t and a type whose int value is 2 give "p_t_2".
		return string.Format("{0}_{1}_{2}", SaGameData.ShareInstance.account.uid, this.uid, (int)type);
	}

	public virtual LitJson.JsonData ToJsonData()
	{
		LitJson.JsonData data = new LitJson.JsonData();
		data["uid"]		= uid;
		data["type"]	= (int)type;

		// uid and type are always written; unique_sign and attachments only when present.
		if(unique_sign != null)
		{
			data["unique_sign"]	= unique_sign;
		}

		if(attachments != null && attachments.Length > 0)
		{
			LitJson.JsonData temp = new LitJson.JsonData();
			for(int i = 0; i < attachments.Length; ++i)
			{
				temp.Add(attachments[i].ToJsonData());
			}
			data["attachments"] = temp;
		}

		return data;
	}

	public virtual void SetJsonData(LitJson.JsonData data)
	{
		uid			= JsonHelper.GetString(data, "uid");
		type		= (SaMailType)JsonHelper.GetInt(data, "type");
		unique_sign	= JsonHelper.GetString(data, "unique_sign");
		// Attachments are reset first, so a missing key leaves none rather than the previous list.
		attachments	= null;
		if(JsonHelper.ContainsKey(data, "attachments"))
		{
			LitJson.JsonData temp = data["attachments"];
			attachments = new SaMailAttachment[temp.Count];
			for(int i = 0; i < temp.Count; ++i)
			{
				attachments[i] = SaMailAttachment.Build(temp[i]);
			}
		}
	}

	public static SaMail Build(LitJson.JsonData data)
	{
		SaMail mail = null;
		//邮件类型
		SaMailType type = (SaMailType)JsonHelper.GetInt(data, "type");
		// Heart requests and heart gifts both build a plain SaMailUser, and the type is set
		// afterwards from the parsed value.
		if(type == SaMailType.SaMailTypeHeartReq)
		{
			mail = SaMailUser.Build(data);
		}
		else if(type == SaMailType.SaMailTypeHeartGive)
		{
			mail = SaMailUser.Build(data);
		}
		else if(type == SaMailType.SaMailTypeSystem)
		{
			mail = SaMailSystem.Build(data);
		}

		if(mail != null)
		{
			mail._id	= JsonHelper.GetString(data, "_id");
			// Build reads no uid or unique_sign; for system mail the uid comes from the
			// SaMailSystem constructor.
			mail.type	= type;

			if(JsonHelper.ContainsKey(data, "attachments"))
			{
				LitJson.JsonData temp = data["attachments"];
				mail.attachments = new SaMailAttachment[temp.Count];
				for(int i = 0; i < temp.Count;++i)
				{
					mail.attachments[i] = SaMailAttachment.Build(temp[i]);
				}
			}
		}

		return mail;
	}

}

// 系统
public class SaMailSystem : SaMail
{
	public SaMailSystemType			subType	= SaMailSystemType.SaMailSystemTypeLogin;
	
	public SaMailSystem()
	{
		type = SaMailType.SaMailTypeSystem;
		// A new system mail is addressed to the current player's own uid.
		uid = SaGameData.ShareInstance.account.uid;
	}

	// 唯一标识，如果是菜单的，包含大类型
	public string UniqueSign()
	{
		string uid		= SaGameData.ShareInstance.account.uid;
		// Adds subType and repeats the player's uid in both positions, so uid p, type 3 and
		// subType 1 give "p_p_3_1".
		return string.Format("{0}_{1}_{2}_{3}", uid, uid, (int)type, (int)subType);
	}

	public override LitJson.JsonData ToJsonData()
	{
		LitJson.JsonData data = base.ToJsonData();
		data["subType"]			= (int)subType;

		return data;
	}

	public static new SaMailSystem Build(LitJson.JsonData data)
	{
		return new SaMailSystem{
			subType	= (SaMailSystemType)JsonHelper.GetInt(data, "subType")
		};
	}
}

// user
public class SaMailUser : SaMail
{
	public SaAccount		user	= null;
	
	public SaMailUser()
	{
		
	}

	public override LitJson.JsonData ToJsonData()
	{
		LitJson.JsonData data = base.ToJsonData();
		// The user account is serialized under user, so user must be set before this is called.
		data["user"]			= user.ToJsonData();
		return data;
	}

	
	public static new SaMailUser Build(LitJson.JsonData data)
	{
		SaMailUser ret = new SaMailUser();
	
		// Without a user key, the mail is built with user left null.
		if(JsonHelper.ContainsKey(data, "user"))
		{
			ret.user = SaAccount.Build(data["user"]);
		}

		return ret;
	}
}


// req
public class SaMailHeartReq : SaMailUser
{
	public SaMailHeartReq()
	{
		type = SaMailType.SaMailTypeHeartReq;
	}
}

// give
public class SaMailHeartGive : SaMailUser
{
	public SaMailHeartGive()
	{
		type = SaMailType.SaMailTypeHeartGive;
	}
}
