// Stand-in for the game's servers: one HTTP listener on loopback. POST /catapult takes one event
// {event, session, attachment} and answers {attachment} or {error}; /level/get and /level/play
// are the level server's routes. Every reply is computed from the request and the state kept in
// memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer
{
	public const int DEFAULT_PORT = 3000;

	private readonly HttpListener m_listener = new HttpListener();
	private static readonly string M_DATA_FOLDER = Path.Combine(AppContext.BaseDirectory, "ServerData");
	private readonly CatapultEvents m_events = new CatapultEvents(new ServerData(M_DATA_FOLDER));
	private readonly LevelRoutes m_levels = new LevelRoutes(Path.Combine(M_DATA_FOLDER, "Levels.json"));

	public string Url { get; private set; }

	public static GameServer Start(int port)
	{
		GameServer server = new GameServer();
		server.Url = "http://127.0.0.1:" + port + "/";
		server.m_listener.Prefixes.Add(server.Url);
		server.m_listener.Start();
		new Thread(server._listen) { IsBackground = true }.Start();
		return server;
	}

	public void Stop()
	{
		m_listener.Close();
	}

	private void _listen()
	{
		while (m_listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = m_listener.GetContext();
			}
			catch (HttpListenerException)
			{
				return;
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			try
			{
				_answer(context);
			}
			catch (Exception e) when (e is JsonReaderException || e is HttpListenerException || e is IOException)
			{
				// A client that went away mid-request: its body is cut off and nobody reads the answer.
				context.Response.Abort();
			}
		}
	}

	private void _answer(HttpListenerContext context)
	{
		string body = new StreamReader(context.Request.InputStream).ReadToEnd();
		JObject reply;
		lock (m_events)
		{
			switch (context.Request.Url.AbsolutePath)
			{
			case "/catapult":
				reply = m_events.Handle(JObject.Parse(body));
				break;
			case "/level/get":
				reply = m_levels.Get(_query(context.Request.Url.Query));
				break;
			case "/level/play":
				reply = m_levels.Play(_query(context.Request.Url.Query));
				break;
			default:
				context.Response.StatusCode = 404;
				reply = new JObject();
				break;
			}
		}
		byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString());
		context.Response.ContentType = "application/json";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	// The query as it was sent: a '+' joins ids, it is not a space.
	private static Dictionary<string, string> _query(string query)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (string pair in query.TrimStart('?').Split('&'))
		{
			int equals = pair.IndexOf('=');
			if (equals > 0)
			{
				values[pair.Substring(0, equals)] = Uri.UnescapeDataString(pair.Substring(equals + 1));
			}
		}
		return values;
	}
}
