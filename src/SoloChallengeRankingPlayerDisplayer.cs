/*
 * Ranking row that adds a TxtBest text, emptied in Clear after the base row and released on
 * destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using ObvoVan.Gem;

public class SoloChallengeRankingPlayerDisplayer : RankingPlayerDisplayer
{
	public Text TxtBest;

	public override void Update()
	{
		base.Update();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		TxtBest = null;
	}

	public override void Clear()
	{
		base.Clear();
		
		TxtBest.text = string.Empty;
	}
}
