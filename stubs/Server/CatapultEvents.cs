// Stand-in for the game server's Catapult events: login, friends and the Facebook accounts, the
// store's promotion and purchases, finished games and their chat, the daily challenge, the special
// event's group and the card collection, each answered from the request and the players kept in
// memory. What the server has to tell a player (a chat message) waits in the player's
// notifications, which go with the next reply to that player (a ping asks for them).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class CatapultEvents
{
	private const string EVENTS = "com.obvovan.masters.server.event.";
	private const string MODEL = "com.obvovan.masters.server.model.";
	private const int ERROR_UNKNOWN_EVENT = 1;
	private const int ERROR_NOT_LOGGED_IN = 2;
	private const int ERROR_BAD_REQUEST = 3;
	private const int ERROR_NOT_ALLOWED = 4;
	private const int ERROR_ALREADY_CLAIMED = 108;
	private const int NUM_FAMILIES = 7;
	private const int NOTCHES_PER_RANK = 3;
	private const int NUM_RANKS = 10;
	private const int FIRST_RANK_TO_LOSE_NOTCHES = 3;
	private const int CARDS_TO_FINISH_FAMILY = 45;
	private const int GAME_TYPE_AI = 2;
	private const int GAME_TYPE_MASTERS = 4;
	private const int GAME_TYPE_SOLO_CHALLENGE = 5;
	private const int PROMOTION_DISCOUNT = 50;
	private const int PROMOTION_HOURS = 24;
	// A new player starts with enough collection points to complete every family (1200 each).
	private const int NEW_PLAYER_GOC_POINTS = 9000;
	private static readonly int[] RARITY_MAX = { 25, 15, 5 };
	private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	private readonly ServerData m_data;
	private readonly List<ServerPlayer> m_players = new List<ServerPlayer>();
	private readonly Dictionary<string, List<string>> m_gamePlayers = new Dictionary<string, List<string>>();

	public CatapultEvents(ServerData data)
	{
		m_data = data;
	}

	private class ServerPlayer
	{
		public string Key;
		public long GolfUID;
		public string SessionToken;
		public string FacebookID;
		public long LoginTS;
		public JArray PurchasesToVerify = new JArray();
		public long NextDayTS;
		public List<int> Statuses = new List<int>();
		public int SpecialScore;
		public int XP;
		public long MoneyPrimary;
		public int RankID;
		public int Notches;
		public int NumMastersCardVictories;
		public List<string> Friends = new List<string>();
		public List<string> Cards = new List<string>();
		public List<string> Balls = new List<string> { "Ball.Ball_Classic" };
		public List<string> Tags = new List<string> { "cards_collect_event", "show_diamonds_offer_1", "promo_targeted_1" };
		public JObject TimedTags = new JObject();
		public JArray Notifications = new JArray();
		public int GOCPoints = NEW_PLAYER_GOC_POINTS;
		public int[,] GOCCounts = new int[NUM_FAMILIES, 3];
		public bool[] FamilyClaimed = new bool[NUM_FAMILIES];
		public bool AllClaimed;
	}

	private class EventError : Exception
	{
		public readonly int Type;
		public readonly JToken Data;

		public EventError(int type, string message, JToken data = null) : base(message)
		{
			Type = type;
			Data = data;
		}
	}

	public JObject Handle(JObject request)
	{
		string name = (string)request["event"];
		JObject attachment = request["attachment"] as JObject;
		ServerPlayer player = null;
		JObject reply;
		try
		{
			if (name == EVENTS + "user.Login")
			{
				return _reply(_login(attachment));
			}
			player = m_players.Find(p => p.SessionToken != null && p.SessionToken == (string)request["session"]);
			if (player == null)
			{
				throw new EventError(ERROR_NOT_LOGGED_IN, "not logged in");
			}
			reply = _handle(player, name, attachment);
		}
		catch (EventError error)
		{
			reply = new JObject { ["error"] = new JObject { ["Type"] = error.Type, ["Message"] = error.Message, ["Data"] = error.Data } };
		}
		if (player != null)
		{
			reply["notifications"] = player.Notifications;
			player.Notifications = new JArray();
		}
		return reply;
	}

	private JObject _handle(ServerPlayer player, string name, JObject attachment)
	{
		switch (name)
		{
		case EVENTS + "user.Ping":
			return _reply(null);
		case EVENTS + "user.AddFriend":
			return _reply(_addFriend(player, (string)attachment["Key"]));
		case EVENTS + "game.PlayerSendChatMsg":
			_relayChat(player, (string)attachment["GameKey"], (int)attachment["MsgType"]);
			return _reply(null);
		case EVENTS + "promotion.NotifyNewPromotion":
			return _reply(_commercialPromotion(player));
		case EVENTS + "purchase.VerifyPurchase":
			player.PurchasesToVerify.Add(attachment);
			return _reply(player.PurchasesToVerify.Count);
		case EVENTS + "game.FinishGame":
			return _reply(_finishGame(player, (string)attachment["GameKey"], (int)attachment["Type"], (JArray)attachment["Scores"]));
		case EVENTS + "user.CheckFBExist":
			return _reply(_facebookOwner((string)attachment["FacebookID"]) != null);
		case EVENTS + "user.MergeFBAccount":
			return _reply(_mergeFBAccount((string)attachment["FacebookID"]));
		case EVENTS + "user.LinkFBAccount":
			return _reply(_linkFBAccount(player, (string)attachment["FacebookID"]));
		case EVENTS + "dailychallenge.SubmitDailyChallengeScore":
			return _reply(_submitDailyChallengeScore(player, (int)attachment["Day"], (int)attachment["Score"]));
		case EVENTS + "specials.GetSpecialCollectGroup":
			return _reply(_specialCollectGroup(player));
		case EVENTS + "specials.GetSpecialCollectGroupScore":
			return _reply(player.SpecialScore);
		case EVENTS + "gameofcrowns.GetPlayerGOCCards":
			return _reply(_playerGOCCards(player));
		case EVENTS + "gameofcrowns.BuyGOCCards":
			return _reply(_buyGOCCards(player, (string)attachment["CardKey"], (int)attachment["Amount"]));
		case EVENTS + "gameofcrowns.ClaimGOCPrize":
			return _reply(_claimGOCPrize(player, (int)attachment["Family"]));
		default:
			throw new EventError(ERROR_UNKNOWN_EVENT, "unknown event " + name);
		}
	}

	private static JObject _reply(JToken attachment)
	{
		return new JObject { ["attachment"] = attachment };
	}

	private JObject _login(JObject dto)
	{
		string session = dto != null ? (string)dto["SessionToken"] : null;
		ServerPlayer player = m_players.Find(p => session != null && p.SessionToken == session);
		if (player == null)
		{
			player = new ServerPlayer();
			player.GolfUID = 1000 + m_players.Count;
			player.Key = "Player." + player.GolfUID;
			player.SessionToken = Guid.NewGuid().ToString("N");
			// A new player is offered the targeted promotion for two days.
			player.TimedTags["promo_targeted_1"] = (long)(DateTime.UtcNow.AddDays(2) - EPOCH).TotalMilliseconds;
			// A new player is welcomed with the first card.
			player.Cards.Add(new List<string>(m_data.Cards.Keys)[0]);
			m_players.Add(player);
		}
		player.LoginTS = (long)(DateTime.UtcNow - EPOCH).TotalMilliseconds;
		return new JObject
		{
			["ServerClassName"] = MODEL + "user.Player",
			["Key"] = player.Key,
			["GolfUID"] = player.GolfUID,
			["SessionToken"] = player.SessionToken,
			["FacebookID"] = player.FacebookID,
			["CurrXP"] = player.XP,
			["MoneyPrimary"] = player.MoneyPrimary,
			["PlayerRank"] = _playerRank(player),
			["Stats"] = new JObject { ["NumMastersCardVictories"] = player.NumMastersCardVictories },
			["Cards"] = new JObject { ["Keys"] = new JArray(player.Cards) },
			["AllBalls"] = new JObject { ["Keys"] = new JArray(player.Balls) },
			["Tags"] = new JObject { ["Names"] = new JArray(player.Tags), ["TimedTags"] = player.TimedTags },
			["DailyChallenge"] = new JObject
			{
				["ServerClassName"] = MODEL + "user.PlayerDailyChallenge",
				["NextDayTS"] = player.NextDayTS,
				["Statuses"] = new JArray(player.Statuses)
			}
		};
	}

	private static JObject _playerRank(ServerPlayer player)
	{
		return new JObject { ["RankID"] = player.RankID, ["Notches"] = player.Notches };
	}

	// XP for every player beaten and the game played. The winner gets gold and a card for every
	// player beaten, a notch (a rank every NOTCHES_PER_RANK) and, in Masters and AI games, a
	// victory; a loser loses a notch from FIRST_RANK_TO_LOSE_NOTCHES up. A solo challenge's score
	// adds to the player's special event score.
	private JObject _finishGame(ServerPlayer player, string gameKey, int type, JArray scores)
	{
		JToken own = null;
		List<string> keys = new List<string>();
		foreach (JToken score in scores)
		{
			keys.Add((string)score["Key"]);
			if ((string)score["Key"] == player.Key)
			{
				own = score;
			}
		}
		if (own == null)
		{
			throw new EventError(ERROR_BAD_REQUEST, "the player did not play this game");
		}
		m_gamePlayers[gameKey] = keys;
		bool hasWon = (int)own["FinalPosition"] == 0;
		int beaten = scores.Count - 1 - (int)own["FinalPosition"];
		int xp = 10 + 10 * beaten;
		int money = hasWon ? 100 * beaten : 0;
		JArray cards = new JArray();
		List<string> cardKeys = new List<string>(m_data.Cards.Keys);
		for (int i = 0; hasWon && i < beaten && cardKeys.Count > 0; i++)
		{
			cards.Add(cardKeys[i % cardKeys.Count]);
		}
		player.XP += xp;
		player.MoneyPrimary += money;
		player.Cards.AddRange(cards.ToObject<List<string>>());
		int notches = player.RankID * NOTCHES_PER_RANK + player.Notches + (hasWon ? 1 : (player.RankID >= FIRST_RANK_TO_LOSE_NOTCHES ? -1 : 0));
		notches = Math.Max(0, Math.Min(notches, NUM_RANKS * NOTCHES_PER_RANK - 1));
		player.RankID = notches / NOTCHES_PER_RANK;
		player.Notches = notches % NOTCHES_PER_RANK;
		if (hasWon && (type == GAME_TYPE_AI || type == GAME_TYPE_MASTERS))
		{
			player.NumMastersCardVictories++;
		}
		if (type == GAME_TYPE_SOLO_CHALLENGE)
		{
			player.SpecialScore += (int)own["TotalScore"];
		}
		return new JObject
		{
			["ServerClassName"] = EVENTS + "game.dto.GameResultDTO",
			["XPWon"] = xp,
			["MoneyPrimaryWon"] = money,
			["CardsWonKeys"] = cards,
			["PlayerRank"] = _playerRank(player),
			["NumMastersCardVictories"] = player.NumMastersCardVictories
		};
	}

	// A chat message of a game goes to each of the game's players, its sender too.
	private void _relayChat(ServerPlayer player, string gameKey, int msgType)
	{
		List<string> keys;
		if (gameKey == null || !m_gamePlayers.TryGetValue(gameKey, out keys) || !keys.Contains(player.Key))
		{
			throw new EventError(ERROR_BAD_REQUEST, "not a player of game " + gameKey);
		}
		foreach (ServerPlayer member in m_players.FindAll(p => keys.Contains(p.Key)))
		{
			member.Notifications.Add(new JObject
			{
				["event"] = EVENTS + "game.NotifyChat",
				["attachment"] = new JObject
				{
					["ServerClassName"] = EVENTS + "game.dto.ChatMsgDTO",
					["GameKey"] = gameKey,
					["FromKey"] = player.Key,
					["MsgType"] = msgType
				}
			});
		}
	}

	private JObject _addFriend(ServerPlayer player, string key)
	{
		ServerPlayer friend = m_players.Find(p => p.Key == key);
		if (friend == null || friend == player)
		{
			throw new EventError(ERROR_BAD_REQUEST, "no player " + key + " to add");
		}
		if (!player.Friends.Contains(key))
		{
			player.Friends.Add(key);
		}
		return new JObject
		{
			["ServerClassName"] = MODEL + "user.UserDTO",
			["Key"] = friend.Key,
			["GolfUID"] = friend.GolfUID,
			["FacebookID"] = friend.FacebookID,
			["PlayerRank"] = _playerRank(friend)
		};
	}

	// A player's promotion runs on the first pack-promotion product (type 2) from the login on.
	private JObject _commercialPromotion(ServerPlayer player)
	{
		foreach (JObject product in m_data.StoreProducts)
		{
			if ((int)product["Type"] == 2)
			{
				return new JObject
				{
					["ServerClassName"] = EVENTS + "promotion.dto.NotifyNewPromotionDTO",
					["Key"] = "CommercialPromotion." + product["Key"] + "." + player.LoginTS,
					["StoreProductID"] = product["ProductID"],
					["Discount"] = PROMOTION_DISCOUNT,
					["StartCampaignTimeMS"] = player.LoginTS,
					["DurationInHours"] = PROMOTION_HOURS
				};
			}
		}
		return null;
	}

	private ServerPlayer _facebookOwner(string facebookID)
	{
		return m_players.Find(p => facebookID != null && p.FacebookID == facebookID);
	}

	private static JObject _facebookAccount(ServerPlayer player)
	{
		return new JObject
		{
			["ServerClassName"] = EVENTS + "user.dto.FacebookDTO",
			["FacebookID"] = player.FacebookID,
			["SessionToken"] = player.SessionToken,
			["Key"] = player.Key,
			["GolfUID"] = player.GolfUID
		};
	}

	// Merging hands over the account that the Facebook user already has.
	private JObject _mergeFBAccount(string facebookID)
	{
		ServerPlayer owner = _facebookOwner(facebookID);
		if (owner == null)
		{
			throw new EventError(ERROR_BAD_REQUEST, "no account for Facebook user " + facebookID);
		}
		return _facebookAccount(owner);
	}

	private JObject _linkFBAccount(ServerPlayer player, string facebookID)
	{
		ServerPlayer owner = _facebookOwner(facebookID);
		if (facebookID == null || (owner != null && owner != player))
		{
			throw new EventError(ERROR_NOT_ALLOWED, "Facebook user " + facebookID + " can't be linked");
		}
		player.FacebookID = facebookID;
		return _facebookAccount(player);
	}

	// Daily challenge: statuses 0 not beaten, 1 beaten, 2 doubled. Par or better beats the day;
	// under par on a day that can double it doubles the prize, all at once (x2) or after a first
	// win (x1 more).
	private JObject _submitDailyChallengeScore(ServerPlayer player, int day, int score)
	{
		JObject challenge;
		if (!m_data.DailyChallenges.TryGetValue(day, out challenge))
		{
			throw new EventError(ERROR_BAD_REQUEST, "no challenge for day " + day);
		}
		long now = (long)(DateTime.UtcNow - EPOCH).TotalMilliseconds;
		int count = player.Statuses.Count;
		bool isNextDay = day == count && now >= player.NextDayTS;
		bool isCurrDay = day == count - 1 && (player.Statuses[day] == 0 || now < player.NextDayTS);
		if (!isNextDay && !isCurrDay)
		{
			throw new EventError(ERROR_NOT_ALLOWED, "day " + day + " can't be played now");
		}
		if (isNextDay)
		{
			player.Statuses.Add(0);
		}
		int status = player.Statuses[day];
		int par = (int)challenge["Par"];
		int multiplier = 0;
		if (score < par && (bool)challenge["CanDoublePrize"] && status != 2)
		{
			multiplier = status == 0 ? 2 : 1;
			status = 2;
		}
		else if (score <= par && status == 0)
		{
			multiplier = 1;
			status = 1;
		}
		if (player.Statuses[day] == 0 && status != 0)
		{
			player.NextDayTS = (long)(DateTime.UtcNow.Date.AddDays(1) - EPOCH).TotalMilliseconds;
		}
		player.Statuses[day] = status;
		return new JObject
		{
			["ServerClassName"] = EVENTS + "dailychallenge.dto.DailyChallengeResultDTO",
			["Day"] = day,
			["Score"] = score,
			["Status"] = status,
			["NextDayTS"] = player.NextDayTS,
			["Prize"] = multiplier > 0 ? _prizeWon((string)challenge["PrizeKey"], multiplier) : null
		};
	}

	// What a prize gives, multiplier times: its money, its cards (drawn in the order of the card
	// data) and its in-game product, a ball when the product is one.
	private JObject _prizeWon(string prizeKey, int multiplier)
	{
		JObject prize = m_data.Prizes[prizeKey];
		JObject prizeWon = new JObject
		{
			["Prize"] = prize,
			["Multiplier"] = multiplier,
			["MoneyPrimary"] = (int)prize["MoneyPrimary"] * multiplier,
			["MoneySecondary"] = (int)prize["MoneySecondary"] * multiplier
		};
		int numCards = ((int?)prize["NumCards"] ?? 0) * multiplier;
		if (numCards > 0)
		{
			JObject cards = new JObject();
			List<string> cardKeys = new List<string>(m_data.Cards.Keys);
			for (int i = 0; i < numCards; i++)
			{
				string key = cardKeys[i % cardKeys.Count];
				cards[key] = ((int?)cards[key] ?? 0) + 1;
			}
			prizeWon["CardKeysMap"] = cards;
		}
		JObject product;
		if (prize["InGameProductKey"] != null && m_data.InGameProducts.TryGetValue((string)prize["InGameProductKey"], out product))
		{
			prizeWon["InGameProductKey"] = product["Key"];
			if ((int)product["Type"] == 1)
			{
				prizeWon["BallKey"] = product["ProductKey"];
			}
		}
		return prizeWon;
	}

	// Every player is in the one group of the special event, with the members of the data file;
	// scores are keyed without "Player.".
	private JObject _specialCollectGroup(ServerPlayer player)
	{
		JObject scores = new JObject();
		foreach (JObject member in m_data.SpecialGroupMembers)
		{
			scores[(string)member["GolfUID"]] = member;
		}
		foreach (ServerPlayer member in m_players)
		{
			scores[member.GolfUID.ToString()] = new JObject { ["GolfUID"] = member.GolfUID, ["Score"] = member.SpecialScore };
		}
		return new JObject
		{
			["ServerClassName"] = MODEL + "specials.SpecialCollectGroup",
			["Key"] = "SpecialCollectGroup.0",
			["GroupID"] = 0,
			["NumPlayers"] = scores.Count,
			["Scores"] = scores
		};
	}

	private JObject _playerGOCCards(ServerPlayer player)
	{
		JArray families = new JArray();
		for (int family = 0; family < NUM_FAMILIES; family++)
		{
			families.Add(new JObject
			{
				["ServerClassName"] = MODEL + "gameofcrowns.PlayerGOCFamily",
				["NumCommon"] = player.GOCCounts[family, 0],
				["NumRare"] = player.GOCCounts[family, 1],
				["NumLegendary"] = player.GOCCounts[family, 2],
				["Claimed"] = player.FamilyClaimed[family]
			});
		}
		return new JObject
		{
			["ServerClassName"] = MODEL + "gameofcrowns.PlayerGOCCards",
			["Key"] = "PlayerGOCCards." + player.GolfUID,
			["Points"] = player.GOCPoints,
			["Claimed"] = player.AllClaimed,
			["Families"] = families
		};
	}

	// Buys up to what the family still needs of that card, for its cost in points each.
	private JObject _buyGOCCards(ServerPlayer player, string cardKey, int amount)
	{
		JObject card;
		if (!m_data.GOCCards.TryGetValue(cardKey ?? "", out card) || amount <= 0)
		{
			throw new EventError(ERROR_BAD_REQUEST, "can't buy " + amount + " of " + cardKey);
		}
		int family = (int)card["Family"];
		int rarity = (int)card["Rarity"];
		amount = Math.Min(amount, RARITY_MAX[rarity] - player.GOCCounts[family, rarity]);
		int cost = (int)card["Cost"] * amount;
		if (amount <= 0 || cost > player.GOCPoints)
		{
			throw new EventError(ERROR_NOT_ALLOWED, "can't buy " + cardKey + " for " + cost + " points");
		}
		player.GOCPoints -= cost;
		player.GOCCounts[family, rarity] += amount;
		return new JObject
		{
			["ServerClassName"] = EVENTS + "gameofcrowns.dto.BuyGOCCardsRetDTO",
			["CardKey"] = cardKey,
			["Amount"] = amount,
			["NewTotal"] = player.GOCCounts[family, rarity],
			["Points"] = player.GOCPoints
		};
	}

	// A completed family's prize, or with family -1 the prize for completing them all; a prize
	// already claimed is refused with 108 and the player's cards.
	private JObject _claimGOCPrize(ServerPlayer player, int family)
	{
		if (family < -1 || family >= NUM_FAMILIES)
		{
			throw new EventError(ERROR_BAD_REQUEST, "no family " + family);
		}
		bool isClaimed = family == -1 ? player.AllClaimed : player.FamilyClaimed[family];
		if (isClaimed)
		{
			throw new EventError(ERROR_ALREADY_CLAIMED, "prize already claimed", _playerGOCCards(player));
		}
		for (int f = 0; f < NUM_FAMILIES; f++)
		{
			int found = player.GOCCounts[f, 0] + player.GOCCounts[f, 1] + player.GOCCounts[f, 2];
			if ((f == family || family == -1) && found < CARDS_TO_FINISH_FAMILY)
			{
				throw new EventError(ERROR_NOT_ALLOWED, "family " + f + " is not complete");
			}
		}
		if (family == -1)
		{
			player.AllClaimed = true;
		}
		else
		{
			player.FamilyClaimed[family] = true;
		}
		return new JObject
		{
			["ServerClassName"] = EVENTS + "gameofcrowns.dto.ClaimGOCPrizeRetDTO",
			["Family"] = family,
			["Prize"] = _prizeWon(family == -1 ? "Prize.GOC_ALL" : "Prize.GOC_FAMILY_" + family, 1)
		};
	}
}
