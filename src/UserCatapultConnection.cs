using ObvoVan;

/// <summary>
/// The server events of the logged-in user's account, held as Main.instance.Catapult.User: is a
/// Facebook user known, and merging into the account of that Facebook user.
/// </summary>
public class UserCatapultConnection
{
	public const string EVENT_CHECK_FB_EXIST = "com.obvovan.masters.server.event.user.CheckFBExist";
	public const string EVENT_MERGE_FB_ACCOUNT = "com.obvovan.masters.server.event.user.MergeFBAccount";

	public event SignalOnCheckFBExistHandler SignalOnCheckFBExist;
	public event SignalOnMergeFBHandler SignalOnMergeFB;

	public void CheckFBExist(string facebookID)
	{
		FacebookDTO dto = new FacebookDTO();
		dto.FacebookID = facebookID;
		Gem.Catapult.Publish(EVENT_CHECK_FB_EXIST, dto, reply =>
		{
			bool exists = reply.Validate() && reply.Attachment is bool && (bool)reply.Attachment;
			if (SignalOnCheckFBExist != null)
			{
				SignalOnCheckFBExist(facebookID, exists);
			}
		});
	}

	/// <summary>The reply is the account of that Facebook user, or null when the merge failed.</summary>
	public void MergeFBAccount(FacebookDTO dto)
	{
		Gem.Catapult.Publish(EVENT_MERGE_FB_ACCOUNT, dto, reply =>
		{
			FacebookDTO account = reply.Validate<FacebookDTO>(true, true) ? (FacebookDTO)reply.Attachment : null;
			reply.Attachment = null;
			if (SignalOnMergeFB != null)
			{
				SignalOnMergeFB(account);
			}
		});
	}

	public delegate void SignalOnCheckFBExistHandler(string facebookID, bool exists);

	public delegate void SignalOnMergeFBHandler(FacebookDTO dto);
}
