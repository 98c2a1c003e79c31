using System;
using UnityEngine;

/// <summary>
/// A player as the server describes one.
/// </summary>
public class UserDTO : CDTOBase
{
	private const string M_AVATARS_PATH = "Avatars/";
	private const string M_GENERIC_AVATAR = "Avatars/icn_avatarGeneric";

	public string Key;
	public long GolfUID;
	public string FacebookID;
	public string GolfNickname;
	public PlayerRank PlayerRank;
	public int CurrLevel;

	public UserDTO()
	{
		ServerClassName = "com.obvovan.masters.server.model.user.UserDTO";
	}

	public bool IsFacebookUser
	{
		get { return FacebookID != null; }
	}

	/// <summary>
	/// Loads the user's picture, found in Resources by the golf id; without one, the generic avatar
	/// when useGenericAvatar, else null.
	/// </summary>
	public void LoadImageTexture2D(Action<Texture2D, string> onLoaded, bool useGenericAvatar)
	{
		Texture2DUtil.Load(M_AVATARS_PATH + GolfUID, (texture, path) =>
		{
			if (texture == null && useGenericAvatar)
			{
				Texture2DUtil.Load(M_GENERIC_AVATAR, onLoaded);
				return;
			}
			onLoaded(texture, path);
		});
	}
}
