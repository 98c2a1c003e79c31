/*
 * Loads levels by name and reports the whole list through one SignalOnLevelsLoaded event. The
 * local loader reads each level from Resources one at a time: every load coroutine starts the next
 * through _loadNextLevel, and _onFinish ends the chain. The remote loader overrides that chain
 * with a single coroutine that sends every name in one POST, then fills placeholder levels from
 * the JSON reply. Both keep m_levelsLoaded in the order of the requested names, and a level that
 * fails stays in the list with a status saying why.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using ObvoVan;

public class LevelLoaderLocal {
	public delegate void SignalOnLevelsLoadedHandler(List<Level> levels);
	
	public event SignalOnLevelsLoadedHandler SignalOnLevelsLoaded;
	
	protected List<string> m_levelsToLoad;
	protected int m_levelsToLoadIndex;
	
	protected List<Level> m_levelsLoaded = new List<Level>();
	
	protected Coroutine m_coroutine;
	/// <summary>
	/// Stays true across the whole chain, because each finished coroutine starts the next before it
	/// ends; only _onFinish or StopLoading clears it.
	/// </summary>
	public bool IsLoading {get{return (m_coroutine != null);}}

	// ===========================================================[ PUBLIC ]===
	public void Destroy()
	{
		StopLoading();
		
		SignalOnLevelsLoaded = null;
	}
	
	public void Load(List<string> names)
	{
		// Stops any earlier chain first, so two coroutines never add to the same list.
		StopLoading();
		m_levelsLoaded.Clear();
		
		m_levelsToLoad = names;
		m_levelsToLoadIndex = 0;
		
		_loadNextLevel();
	}
	
	public void StopLoading()
	{
		if(m_coroutine != null && Gem.HasInstance)
			Gem.instance.StopCoroutine(m_coroutine);
		
		m_coroutine = null;
	}
	
	// ========================================================[ PROTECTED ]===
	protected virtual void _loadNextLevel()
	{
		// An empty name list ends here at once, inside Load, and signals an empty list.
		if(m_levelsToLoadIndex >= m_levelsToLoad.Count)
		{
			_onFinish();
		}
		else
		{
			m_coroutine =
				Gem.instance.StartCoroutine(
					_load(m_levelsToLoad[m_levelsToLoadIndex++])
				);
		}
	}
	
	protected virtual IEnumerator _load(string name)
	{
		var level = new Level();
		level.Name = name;
		// Added before loading, so a missing or unparsable level still keeps its place in the
		// result.
		m_levelsLoaded.Add(level);
		
		var start = DateTime.Now;
		
		var path = ("Levels/" + name);
		var request = Resources.LoadAsync<TextAsset>(path);
		yield return request;
		
		var txt = (request.asset as TextAsset);
		if(txt == null)
		{
			level.Status = LevelStatus.DOESNT_EXIST;
			_loadNextLevel();
			yield break;
		}
		
		var s = new MemoryStream(txt.bytes);
		var br = new BinaryReader(s);
		if(!level.FromBinary(br))
		{
			level.Status = LevelStatus.CANT_PARSE;
			_loadNextLevel();
			yield break;
		}
		
		Resources.UnloadAsset(txt);
		
		level.Status = LevelStatus.PLAYABLE;
		_loadNextLevel();
	}
	
	protected void _onFinish()
	{
		m_coroutine = null;
		
		if(SignalOnLevelsLoaded != null) SignalOnLevelsLoaded(m_levelsLoaded);
	}
}

public class LevelLoaderRemote : LevelLoaderLocal
{
	private const string M_URL_GET_LEVEL_BACKEND_LOCAL = "http://127.0.0.1:3000/level/get?";
	private const string M_URL_GET_LEVEL_BACKEND_PROD = "http://127.0.0.1:3000/level/get?";
	
	private const string M_URL_PLAY_LEVEL_BACKEND_LOCAL = "http://127.0.0.1:3000/level/play?";
	private const string M_URL_PLAY_LEVEL_BACKEND_PROD = "http://127.0.0.1:3000/level/play?";
	
	private const string M_URL_PARAM_GOLFUID = "golfUID=";
	private const string M_URL_PARAM_ID = "id=";
	private const string M_URL_PARAM_IDS = "ids=";
	
	// ===========================================================[ PUBLIC ]===
	public void AddPlayToLevel(string id)
	{
		string url =
			M_URL_PLAY_LEVEL_BACKEND_LOCAL +
			M_URL_PARAM_ID + id;

		UnityWebRequest www = UnityWebRequest.Post (url, string.Empty);
		www.SendWebRequest();

		return;
	}

	/// <summary>
	/// Starts one coroutine for all names, so the per-level chain of the base class is not used.
	/// </summary>
	protected override void _loadNextLevel()
	{
		m_coroutine =
			Gem.instance.StartCoroutine(
				_load(null)
			);
	}
	
	protected override IEnumerator _load(string unused)
	{
		var numLevelsToLoad = m_levelsToLoad.Count;
		
		// Create all place holder levels.
		for(var i=0; i<numLevelsToLoad; ++i)
		{
			var level = new PublicLevel();
			level.Name = m_levelsToLoad[i];
			// The default for any name the server does not return.
			level.Status = LevelStatus.DOESNT_EXIST;
			m_levelsLoaded.Add(level);
		}
		
		var start = DateTime.Now;
		
		var url = M_URL_GET_LEVEL_BACKEND_LOCAL;
		
		var player = Main.instance.Player;
		url += (M_URL_PARAM_GOLFUID + player.GolfUID);

		// Names ["a","b"] give the parameter "ids=a+b" after "golfUID=" and the player's GolfUID.
		string combinedNames = String.Join("+", m_levelsToLoad);
		url += ("&" + M_URL_PARAM_IDS + combinedNames);
		
		UnityWebRequest www = UnityWebRequest.Post (url, string.Empty);
		yield return www.SendWebRequest();

		// There was a network/server error.
		if(www.isNetworkError || www.isHttpError)
		{
			www.Dispose();
			
			// A failed request marks every level NOT_LOADED, which CanStoreLocally accepts.
			for(var i=0; i<numLevelsToLoad; ++i)
			{
				m_levelsLoaded[i].Status = LevelStatus.NOT_LOADED;
			}
			
			_onFinish();

			yield break;
		}
		
		// Into JSON...
		var jsonStr = www.downloadHandler.text;
		
		www.Dispose();
		
		GetLevelsJSON result = null;
		
		try
		{
			result = JsonUtility.FromJson<GetLevelsJSON>(jsonStr);
		}
		catch(Exception) {}
		if(result == null)
		{
			for(var i=0; i<numLevelsToLoad; ++i)
			{
				m_levelsLoaded[i].Status = LevelStatus.CANT_PARSE;
			}
			
			_onFinish();
			
			yield break;
		}
		
		var numLevelsReturned = (result.levels != null) ? result.levels.Count : 0;
		// A reply with success false, or with no levels, marks every level DOESNT_EXIST.
		if(result.success == false || numLevelsReturned == 0)
		{
			for(var i=0; i<numLevelsToLoad; ++i)
			{
				m_levelsLoaded[i].Status = LevelStatus.DOESNT_EXIST;
			}
			
			_onFinish();
			
			yield break;
		}
		
		for(var i=0; i<numLevelsReturned; ++i)
		{
			var levelJSON = result.levels[i];
			
			PublicLevel level = null;
			for(var j=0; j<numLevelsToLoad; ++j)
			{
				// Server entries are matched to placeholders by id; an id that was not requested is
				// skipped.
				if(m_levelsLoaded[j].Name == levelJSON._id)
				{
					level = (m_levelsLoaded[j] as PublicLevel);
					break;
				}
			}
			
			if(level == null)
			{
				continue;
			}
			
			// Into field goal data...
			if(String.IsNullOrEmpty(levelJSON.data))
			{
				// With no data, the level takes only the status the server sent.
				level.Status = levelJSON.statusAsLevelStatus;
				
				continue;
			}
			
			// "\r\n" is listed before "\n" so a CRLF ending is removed whole; "a\r\nb\nc" gives a,
			// b and c.
			string[] separators = { "\r\n", "\n" };
			var jsonData = new List<string>(levelJSON.data.Split(separators, StringSplitOptions.None));
			
			if(level.FromFileStr(jsonData))
			{
				// Turns seconds into milliseconds, so 90 gives 90000; any negative value becomes
				// -1.
				level.TTL = (levelJSON.ttl < 0) ? -1 : (levelJSON.ttl * 1000);
				level.Status = levelJSON.statusAsLevelStatus;
			}
			else
			{
				level.Status = LevelStatus.CANT_PARSE;
				
				continue;
			}
		}
		
		_onFinish();
	}
}

public static class LevelStatusExtensions
{
	/// <summary>
	/// Playable covers published and unpublished levels alike.
	/// </summary>
	public static bool IsPlayable(this LevelStatus status)
	{
		return
			(status == LevelStatus.PLAYABLE) ||
			(status == LevelStatus.NOT_PUBLISHED);
	}
	
	/// <summary>
	/// DOESNT_EXIST and NOT_PUBLISHED are the statuses left out here.
	/// </summary>
	public static bool CanStoreLocally(this LevelStatus status)
	{
		return
			(status == LevelStatus.NOT_LOADED) ||
			(status == LevelStatus.PLAYABLE) ||
			(status == LevelStatus.BANNED) ||
			(status == LevelStatus.CANT_PARSE);
	}
}

[Serializable]
public class GetLevelsJSON
{
	public bool success;
	public List<LevelJSON> levels;
	public string msg;
}

[Serializable]
public class LevelJSON
{
	public string _id;
	public string data;
	/// <summary>
	/// These defaults remain when the reply leaves the field out, so a missing ttl becomes a TTL of
	/// -1.
	/// </summary>
	public int status = -1;
	public long ttl = -1;
	
	public LevelStatus statusAsLevelStatus
	{
		get
		{
			// Casts the raw number with no check, so any integer, including the -1 default, gives
			// a LevelStatus.
			return (LevelStatus)status;
		}
	}
}

public class PublicLevel : Level
{
	public long TTL = -1;
	
	public System.DateTime TimeToLive
	{
		get
		{
			// A negative TTL returns DateTime.MinValue; any other value is read as a UTC time in
			// milliseconds and turned into local time.
			if(TTL < 0)
				return DateTime.MinValue;
			
			return DateTimeExtensions.LocalFromUTCTimestampMS(TTL);
		}
	}
	
	public bool IsOwner
	{
		get
		{
			// True only while the server reports the level as NOT_PUBLISHED.
			return (Status == LevelStatus.NOT_PUBLISHED);
		}
	}
	
	public override string ToString()
	{
		return "[PublicLevel ID:" + Name + ", display name:" + DisplayName + "]";
	}
}
