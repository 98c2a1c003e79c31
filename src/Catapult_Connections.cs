using UnityEngine;
using ObvoVan;

// This class contains all Catapult callbacks for dealing with the daily challenges.
// Create an instance, set the callbacks for the events you wish to catch,
// and then call the method for the event to call Catapult with.
public class DailyChallengeCatapultConnection
{
	public delegate void SignalOnDailyChallengeResultHandler(DailyChallengeResultDTO result);
	
	public event SignalOnDailyChallengeResultHandler SignalOnDailyChallengeResult;
	
	// ===========================================================[ PUBLIC ]===
	public void Destroy()
	{
		// Unsubscribe server event responses.
		if(Gem.HasInstance && Gem.Catapult != null)
			Gem.Catapult.
				RemoveCallback("com.obvovan.masters.server.event.dailychallenge.SubmitDailyChallengeScore");
		
		SignalOnDailyChallengeResult = null;
	}
	
	/// <summary>
	/// The reply arrives later through _onSubmitDailyChallengeScore.
	/// </summary>
	public void SubmitDailyChallengeScore(int day, int score)
	{
		var dto = new DailyChallengeDTO();
		dto.Day = day;
		dto.Score = score;
		Gem.Catapult.Publish(
			"com.obvovan.masters.server.event.dailychallenge.SubmitDailyChallengeScore",
			dto,
			_onSubmitDailyChallengeScore
		);
	}
	
	// ========================================================[ PROTECTED ]===
	// The method that is received when the server responds to the
	//	com.obvovan.masters.server.event.dailychallenge.SubmitDailyChallengeScore catapult event.
	// Gives the prize, updates the player's daily challenge and signals the DailyChallengeResultDTO.
	private void _onSubmitDailyChallengeScore(CEventDTO dto)
	{
		// We require a DailyChallengeResultDTO so bail out if it's invalid.
		if(dto.Validate<DailyChallengeResultDTO>(true, true) == false)
		{
			// Listeners receive null on an invalid reply, so handlers must accept null.
			if(SignalOnDailyChallengeResult != null) SignalOnDailyChallengeResult(null);
			
			return;
		}
		
		var response = (dto.Attachment as DailyChallengeResultDTO);
		// The attachment is detached from the event so only the response reference holds it from
		// here on.
		dto.Attachment = null;
		
		var player = Main.HasInstance ? Main.instance.Player : null;
		var challenge = (player != null) ? player.DailyChallenge : null;
		
		// The prize is given before the challenge is updated and before listeners are signalled,
		// so handlers see the player's state after the award.
		if(player != null && response.Prize != null)
		{
			response.Prize.GiveToPlayer(player);
		}
		
		if(challenge != null)
		{
			challenge.UpdateFrom(response);
		}
		
		if(SignalOnDailyChallengeResult != null) SignalOnDailyChallengeResult(response);
	}
}


public class SpecialCatapultConnection
{
	public delegate void SignalOnGetSpecialCollectGroupHandler(SpecialCollectGroup group);
	public delegate void SignalOnGetSpecialCollectGroupScoreHandler(int score);
	
	public event SignalOnGetSpecialCollectGroupHandler SignalOnGetSpecialCollectGroup;
	public event SignalOnGetSpecialCollectGroupScoreHandler SignalOnGetSpecialCollectGroupScore;

	// ===========================================================[ PUBLIC ]===
	public void Destroy()
	{
		// Unsubscribe server event responses.
		if(Gem.HasInstance && Gem.Catapult != null)
		{
			Gem.Catapult.
				RemoveCallback("com.obvovan.masters.server.event.specials.GetSpecialCollectGroup");
			Gem.Catapult.
				RemoveCallback("com.obvovan.masters.server.event.specials.GetSpecialCollectGroupScore");
		}
		
		SignalOnGetSpecialCollectGroup = null;
		SignalOnGetSpecialCollectGroupScore = null;
	}
	
	public void GetSpecialCollectGroup()
	{
		Gem.Catapult.Publish(
			"com.obvovan.masters.server.event.specials.GetSpecialCollectGroup", null, _onGetSpecialCollectGroup
		);
	}
	
	public void GetSpecialCollectGroupScore()
	{
		Gem.Catapult.Publish(
			"com.obvovan.masters.server.event.specials.GetSpecialCollectGroupScore", null, _onGetSpecialCollectGroupScore
		);
	}
	
	// ========================================================[ PROTECTED ]===
	private void _onGetSpecialCollectGroup(CEventDTO dto)
	{
        SpecialCollectGroup group = null;
		
		// An invalid reply leaves group null, and listeners are still signalled with null.
		if(dto.Validate<SpecialCollectGroup>(true, true))
		{
            group = (SpecialCollectGroup)dto.Attachment;
			
            dto.Attachment = null;
		}
		
		if(SignalOnGetSpecialCollectGroup != null) SignalOnGetSpecialCollectGroup(group);
	}
	
	private void _onGetSpecialCollectGroupScore(CEventDTO dto)
	{
		// The score stays 0 when validation fails or the attachment cannot be converted. That 0 is
		// signalled but not stored, so the player's score stays unfetched and is asked again.
		var score = 0;
		var isRead = false;
		
		if(dto.Validate())
		{
			try { score = System.Convert.ToInt32(dto.Attachment); isRead = true; }
			catch(System.Exception) {}
		}
        var player = Main.HasInstance ? Main.instance.Player : null;
		if(player != null && isRead)
			player.SpecialCollectGroupScore = score;
		
		if(SignalOnGetSpecialCollectGroupScore != null) SignalOnGetSpecialCollectGroupScore(score);
	}
}
