// Stand-in for the game's level server: /level/get answers the public levels asked for by id
// ({success, levels:[{_id, data, status, ttl, plays}], msg}); a level not yet published is only
// given to its owner, and its ttl is when it expires, in UTC seconds. /level/play counts a play.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

public class LevelRoutes
{
	private readonly List<JObject> m_levels;
	private readonly Dictionary<string, int> m_plays = new Dictionary<string, int>();

	public LevelRoutes(string file)
	{
		m_levels = JArray.Parse(File.ReadAllText(file)).ToObject<List<JObject>>();
	}

	public JObject Get(Dictionary<string, string> query)
	{
		long golfUID;
		string ids;
		if (!query.TryGetValue("golfUID", out string uid) || !long.TryParse(uid, out golfUID) || !query.TryGetValue("ids", out ids))
		{
			return new JObject { ["success"] = false, ["levels"] = new JArray(), ["msg"] = "golfUID and ids are needed" };
		}
		JArray levels = new JArray();
		foreach (string id in ids.Split('+'))
		{
			JObject level = m_levels.Find(l => (string)l["_id"] == id);
			bool isDraft = level != null && (int)level["status"] == 1;
			if (level == null || (isDraft && (long)level["owner"] != golfUID))
			{
				continue;
			}
			int days = (int)level["ttlDays"];
			levels.Add(new JObject
			{
				["_id"] = id,
				["data"] = level["data"],
				["status"] = level["status"],
				["ttl"] = days < 0 ? -1 : DateTimeOffset.UtcNow.AddDays(days).ToUnixTimeSeconds(),
				["plays"] = m_plays.TryGetValue(id, out int plays) ? plays : 0
			});
		}
		return new JObject { ["success"] = true, ["levels"] = levels, ["msg"] = levels.Count + " levels" };
	}

	public JObject Play(Dictionary<string, string> query)
	{
		string id;
		if (!query.TryGetValue("id", out id) || m_levels.Find(l => (string)l["_id"] == id) == null)
		{
			return new JObject { ["success"] = false, ["msg"] = "no level " + id };
		}
		m_plays[id] = (m_plays.TryGetValue(id, out int plays) ? plays : 0) + 1;
		return new JObject { ["success"] = true, ["plays"] = m_plays[id] };
	}
}
