/*
 * Models collect specials on the client. SpecialCollect holds point values, SpecialCollectGroup
 * holds one group's scores keyed by player key, and SpecialCollectGroups maps ranks to group IDs
 * and group IDs to prize-key stubs. Each Destroy calls the base Destroy and then nulls its
 * collections. The score methods of SpecialCollectGroup return early when Scores is null. Group
 * prizes are resolved from the inherited Prizes key list through Gem.LocalDB.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObvoVan;

/* ------------------------------------------------------------

  SpecialCollect
  Component for holding the data for a Collect Special

------------------------------------------------------------ */
[Serializable]
public class SpecialCollect : Special
{
	public List<int> 		NumPoints		= new List<int>();

	public SpecialCollect()
	{
		ServerClassName = "com.obvovan.masters.server.model.specials.SpecialCollect";
	}

	public override void Destroy()
	{
		base.Destroy();

		this.NumPoints 		= null;
	}

} // class

/* ------------------------------------------------------------

  SpecialCollectGroup
  Component for holding the data for a Collect Special

------------------------------------------------------------ */
public class SpecialCollectGroup : CEntity
{
	public int 										NumPlayers;
	public int 										GroupID 		= -1;
	/// <summary>
	/// Keys may arrive with or without the "Player." prefix. GetPlayerScore tries both forms, and
	/// UnsanitisePlayerKeys normalises them all to the prefixed form.
	/// </summary>
	public Dictionary<string,UserSpecialGroupsDTO> 	Scores			= new Dictionary<string,UserSpecialGroupsDTO>();

	// Constructor
	public SpecialCollectGroup()
	{
		this.ServerClassName = "com.obvovan.masters.server.model.specials.SpecialCollectGroup";
	}

	// Destroy
	public override void Destroy()
	{
		base.Destroy();

		this.Scores = null;
	}
	
	// Return player score. Will look for keys with or without "Player." prefix.
	public int GetPlayerScore ( string playerKey )
	{
		if ( this.Scores == null ) return 0;

		if ( this.Scores.ContainsKey(playerKey) )
		{
			return this.Scores[playerKey].Score;
		}

		// The second lookup strips everything up to the last dot, so "Player.abc" becomes "abc".
		playerKey = this._sanitisePlayerKey(playerKey);
		if ( this.Scores.ContainsKey(playerKey) )
		{
			return this.Scores[playerKey].Score;
		}

		return 0;
	}

	// Modify the scores dictionary to have the "Player." prefix in the keys.
	public void UnsanitisePlayerKeys ()
	{
		if ( this.Scores == null ) return;

		Dictionary<string,UserSpecialGroupsDTO> newScores = new Dictionary<string,UserSpecialGroupsDTO>(this.Scores.Count);

		Dictionary<string,UserSpecialGroupsDTO>.Enumerator entries	= this.Scores.GetEnumerator();
		while ( entries.MoveNext() )
		{
			string key	= entries.Current.Key;
			// IndexOf returning anything other than 0 means the prefix is absent or not at the
			// start, so "abc" becomes "Player.abc" while "Player.abc" is kept as it is.
			if (key.IndexOf("Player.") != 0)
			{
				key	= "Player." + key;
			}

			newScores.Add( key, entries.Current.Value );
		} // while (entries)
		entries.Dispose();

		// A new dictionary is built and swapped in because keys cannot be changed in place while
		// enumerating.
		this.Scores	= newScores;
	}

	// Return player key without "Player." prefix.
	private string _sanitisePlayerKey ( string playerKey )
	{
		int strIndex	= playerKey.LastIndexOf('.');

		if ( strIndex != -1 )
		{
			return playerKey.Substring( strIndex + 1 );
		}

		return playerKey;
	}
} // class


/* ------------------------------------------------------------

  SpecialCollectGroups
  Component for holding the data

------------------------------------------------------------ */
[Serializable]
public class SpecialCollectGroups : Special
{
	//==============
	// Group Ranks
	//==============
	public List<int> 	GroupIDsPerRank		= new List<int>();
	public List<string> PrizeStubPerGroupID	= new List<string>();

	public SpecialCollectGroups()
	{
		ServerClassName = "com.obvovan.masters.server.model.specials.SpecialCollectGroups";
	}

	public override void Destroy()
	{
		base.Destroy();

		GroupIDsPerRank			= null;
		PrizeStubPerGroupID		= null;
	}

	public int GetGroupIDForRank( int rankID )
	{
		// A rank outside the list gives group ID 0 instead of throwing.
		if ( rankID < 0 || rankID >= GroupIDsPerRank.Count )
		{
			return 0;
		}
		return GroupIDsPerRank[rankID];
	}

	public List<Prize> GetPrizesForGroup( int groupID)
	{
		// Every key in Prizes that contains the stub as a substring is returned, in Prizes order,
		// and keys missing from LocalDB are skipped. An out-of-range group ID or a null stub gives
		// an empty list.
		string prizeStub			= ( groupID >= 0 && groupID < this.PrizeStubPerGroupID.Count )? this.PrizeStubPerGroupID[groupID] : null;
		if ( prizeStub == null )
		{
			return new List<Prize>();
		}

		List<Prize> toR		= new List<Prize>();

		int numPrizes			= this.Prizes.Count;
		for ( int n = 0; n < numPrizes; n++ )
		{
			string prizeKey	= this.Prizes[n];
			if ( prizeKey.Contains(prizeStub) )
			{
				Prize prize 	= Gem.LocalDB.Get<Prize>( prizeKey );
				if ( prize != null )
				{
					toR.Add(prize);
				}
			}
		}

		return toR;
	}


} // class
