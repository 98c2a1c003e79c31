using ObvoVan.Gem;
using UnityEngine;

public static class SoloChallengeHelper
{
	private const string M_TOP = "SOLOCHALLENGE_TOP";
	private const string M_TOP_TAG = "%PC%";

	/// <summary>"Top 12%" for a position of 0.12 of the players; empty when the player is not ranked.</summary>
	public static string GetBestPosPCStr(float positionPC)
	{
		if (positionPC <= 0f)
		{
			return string.Empty;
		}
		return Localise.Get(M_TOP).Replace(M_TOP_TAG, Mathf.CeilToInt(positionPC * 100f).ToString());
	}
}
