// Stand-in for the game server's own data: the prizes, the daily-challenge days, the collection
// cards, the cards, the in-game and the store products, read from the game's data files; and the
// other members of the special event's group, from SpecialGroup.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

public class ServerData
{
	public readonly Dictionary<string, JObject> Prizes = new Dictionary<string, JObject>();
	public readonly Dictionary<int, JObject> DailyChallenges = new Dictionary<int, JObject>();
	public readonly Dictionary<string, JObject> GOCCards = new Dictionary<string, JObject>();
	public readonly JArray StoreProducts;
	public readonly JArray SpecialGroupMembers;
	public readonly Dictionary<string, JObject> Cards = new Dictionary<string, JObject>();
	public readonly Dictionary<string, JObject> InGameProducts = new Dictionary<string, JObject>();

	public ServerData(string folder)
	{
		foreach (JObject prize in JArray.Parse(File.ReadAllText(Path.Combine(folder, "Prize.json"))))
		{
			Prizes[(string)prize["Key"]] = prize;
		}
		StoreProducts = JArray.Parse(File.ReadAllText(Path.Combine(folder, "StoreProduct.json")));
		SpecialGroupMembers = JArray.Parse(File.ReadAllText(Path.Combine(folder, "SpecialGroup.json")));
		foreach (JObject card in JArray.Parse(File.ReadAllText(Path.Combine(folder, "Card.json"))))
		{
			Cards[(string)card["Key"]] = card;
		}
		foreach (JObject product in JArray.Parse(File.ReadAllText(Path.Combine(folder, "InGameProduct.json"))))
		{
			InGameProducts[(string)product["Key"]] = product;
		}
		foreach (JObject day in _entities(folder, "DailyChallengesJSON.json"))
		{
			DailyChallenges[(int)day["Day"]] = day;
		}
		foreach (JObject card in _entities(folder, "GOCCardsJSON.json"))
		{
			GOCCards[(string)card["Key"]] = card;
		}
	}

	private static JArray _entities(string folder, string file)
	{
		return (JArray)JObject.Parse(File.ReadAllText(Path.Combine(folder, file)))["entities"];
	}
}
