using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ObvoVan.Gem
{
	/// <summary>
	/// The connection to the game server, held as Gem.Catapult and Main.instance.Catapult, with the
	/// connection groups. An event is posted as JSON {event, session, attachment}, one at a time in
	/// order; the reply {attachment | error} is handled on the main thread in a later frame, by the
	/// callback given to Publish or else by the one added for the event. A reply also brings the
	/// server's notifications {event, attachment}, handled by the callbacks added for them; while
	/// logged in, a ping every PING_TIME_S (real time) asks for them; a ping that finds no connection
	/// hands on to DisconnectedManager. The server's address is read from the setting file
	/// Resources/Settings/Server.
	/// </summary>
	public class CatapultClient
	{
		private const string M_SETTINGS_PATH = "Settings/Server";
		private const int M_ERROR_NO_CONNECTION = -1;
		private const string M_EVENT_PING = "com.obvovan.masters.server.event.user.Ping";
		public const float PING_TIME_S = 1f;
		private static Dictionary<string, Type> s_types;

		private readonly string m_url;
		private readonly Dictionary<string, Action<CEventDTO>> m_callbacks = new Dictionary<string, Action<CEventDTO>>();
		private readonly List<KeyValuePair<int, Action>> m_replies = new List<KeyValuePair<int, Action>>();
		private Task m_sending = Task.CompletedTask;
		private DateTime m_lastPublishTime;

		public SpecialCatapultConnection Special;
		public GOCCatapultConnection GameOfCrowns;
		public DailyChallengeCatapultConnection DailyChallenge;
		public UserCatapultConnection User;
		public PurchaseCatapultConnection Purchase;
		public PromotionCatapultConnection Promotion;
		public GameCatapultConnection Game;

		public CatapultClient()
		{
			TextAsset settings = Resources.Load<TextAsset>(M_SETTINGS_PATH);
			m_url = (string)JObject.Parse(settings.text)["CatapultUrl"];
		}

		/// <summary>The open connection, null while disconnected.</summary>
		public HttpClient Connect { get; private set; }

		public string SessionToken { get; set; }

		public void Open()
		{
			if (Connect == null)
			{
				Connect = new HttpClient();
			}
		}

		public void Disconnect(CDisconnectReason reason)
		{
			Debug.Log("[Catapult] disconnected: " + reason);
			if (Connect != null)
			{
				Connect.Dispose();
				Connect = null;
			}
			SessionToken = null;
		}

		public void Publish(string eventName, CDTOBase attachment, Action<CEventDTO> callback)
		{
			JObject request = new JObject();
			request["event"] = eventName;
			request["session"] = SessionToken;
			request["attachment"] = attachment != null ? JObject.FromObject(attachment) : null;
			HttpClient connection = Connect;
			int frame = Time.frameCount;
			m_lastPublishTime = DateTime.UtcNow;
			m_sending = m_sending.ContinueWith(task => _send(connection, request.ToString(), eventName, callback, frame));
		}

		public void AddCallback(string eventName, Action<CEventDTO> handler, bool removeAfterCall)
		{
			m_callbacks[eventName] = removeAfterCall ? dto => { RemoveCallback(eventName); handler(dto); } : handler;
		}

		public void RemoveCallback(string eventName)
		{
			m_callbacks.Remove(eventName);
		}

		/// <summary>Handles the replies that have arrived, on the main thread (Gem calls it each frame).</summary>
		public void Update()
		{
			if (SessionToken != null && (DateTime.UtcNow - m_lastPublishTime).TotalSeconds >= PING_TIME_S)
			{
				Publish(M_EVENT_PING, null, _onPing);
			}
			List<Action> ready = new List<Action>();
			lock (m_replies)
			{
				m_replies.RemoveAll(reply =>
				{
					bool isReady = reply.Key < Time.frameCount;
					if (isReady)
					{
						ready.Add(reply.Value);
					}
					return isReady;
				});
			}
			foreach (Action reply in ready)
			{
				reply();
			}
		}

		private void _onPing(CEventDTO dto)
		{
			if (dto.Error != null && dto.Error.Type == M_ERROR_NO_CONNECTION)
			{
				DisconnectedManager.OnConnectionLost();
			}
		}

		private void _send(HttpClient connection, string body, string eventName, Action<CEventDTO> callback, int frame)
		{
			string reply;
			try
			{
				if (connection == null)
				{
					throw new InvalidOperationException("not connected");
				}
				HttpResponseMessage response = connection.PostAsync(m_url, new StringContent(body)).Result;
				reply = response.Content.ReadAsStringAsync().Result;
			}
			catch (Exception e)
			{
				reply = new JObject { ["error"] = new JObject { ["Type"] = M_ERROR_NO_CONNECTION, ["Message"] = e.Message } }.ToString();
			}
			lock (m_replies)
			{
				m_replies.Add(new KeyValuePair<int, Action>(frame, () => _dispatch(eventName, reply, callback)));
			}
		}

		private void _dispatch(string eventName, string reply, Action<CEventDTO> callback)
		{
			JObject json = JObject.Parse(reply);
			CEventDTO dto = new CEventDTO();
			dto.Attachment = _read(json["attachment"]);
			JObject error = json["error"] as JObject;
			if (error != null)
			{
				dto.Error = new CError();
				dto.Error.Type = (int)error["Type"];
				dto.Error.Message = (string)error["Message"];
				dto.Error.Data = _read(error["Data"]);
				Debug.LogWarning("[Catapult] " + eventName + " error " + dto.Error.Type + ": " + dto.Error.Message);
			}
			Action<CEventDTO> handler = callback;
			if (handler == null)
			{
				m_callbacks.TryGetValue(eventName, out handler);
			}
			_handle(dto, handler);
			JArray notifications = json["notifications"] as JArray;
			if (notifications != null)
			{
				foreach (JObject notification in notifications)
				{
					Action<CEventDTO> notified;
					if (m_callbacks.TryGetValue((string)notification["event"], out notified))
					{
						_handle(new CEventDTO { Attachment = _read(notification["attachment"]) }, notified);
					}
				}
			}
		}

		private static void _handle(CEventDTO dto, Action<CEventDTO> handler)
		{
			if (handler != null)
			{
				handler(dto);
			}
			// What a handler kept, it detached from the event; the rest goes.
			CDTOBase attachment = dto.Attachment as CDTOBase;
			if (attachment != null)
			{
				attachment.Destroy();
			}
		}

		/// <summary>Reads an object as the C# type of its ServerClassName, or a plain value as it is.</summary>
		private static object _read(JToken token)
		{
			if (token == null || token.Type == JTokenType.Null)
			{
				return null;
			}
			JObject obj = token as JObject;
			if (obj == null)
			{
				return ((JValue)token).Value;
			}
			Type type;
			string serverClassName = (string)obj["ServerClassName"];
			return serverClassName != null && _getTypes().TryGetValue(serverClassName, out type) ? obj.ToObject(type) : obj;
		}

		private static Dictionary<string, Type> _getTypes()
		{
			if (s_types == null)
			{
				s_types = new Dictionary<string, Type>();
				foreach (Type type in typeof(CDTOBase).Assembly.GetTypes())
				{
					if (typeof(CDTOBase).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
					{
						CDTOBase dto = (CDTOBase)Activator.CreateInstance(type);
						if (dto.ServerClassName != null)
						{
							s_types[dto.ServerClassName] = type;
						}
					}
				}
			}
			return s_types;
		}
	}
}
