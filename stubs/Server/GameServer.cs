// Stand-in for the game's servers: one HTTP listener on loopback. POST /catapult takes one event
// {event, session, attachment} and answers {attachment} or {error}; every reply is computed from
// the request and the players kept in memory.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

public class GameServer
{
	public const int DEFAULT_PORT = 3000;

	private readonly HttpListener m_listener = new HttpListener();
	private readonly CatapultEvents m_events = new CatapultEvents(new ServerData(Path.Combine(AppContext.BaseDirectory, "ServerData")));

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
			_answer(context);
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
}
