// Stand-in for UnityEngine.JsonUtility: hands on to Json.NET, which keeps the field initialisers
// of fields the JSON lacks, as Unity does.
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static T FromJson<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
