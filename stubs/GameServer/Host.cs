// Stand-in for the game's leaderboard server: answers the forms of Server.SubmitScore and Server.GetTop with the JSON Server.UpdateData reads; users live in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServer
{
	/// <summary>
	/// Serves HTTP on 127.0.0.1:port; each POST carries a url-encoded form whose "m" names the method.
	/// </summary>
	public class Host
	{
		class User
		{
			public string Uid, Name;
			public int Tid, Avatar, Best, Daily, Rate, DailyRate, WeeklyRate;
			public DateTime Date;
		}

		private readonly List<User> _users = new List<User>();
		private HttpListener _listener;

		public void Start(int port)
		{
			_listener = new HttpListener();
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			_listener.Start();
			var listener = _listener;
			new Thread(() => Serve(listener)) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			_listener.Close();
		}

		void Serve(HttpListener listener)
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				string text;
				try
				{
					using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
						text = Handle(HttpUtility.ParseQueryString(reader.ReadToEnd()));
				}
				catch (Exception e)
				{
					text = Error(e.Message);
				}
				var answer = Encoding.UTF8.GetBytes(text);
				try
				{
					context.Response.ContentType = "application/json; charset=utf-8";
					context.Response.ContentLength64 = answer.Length;
					context.Response.OutputStream.Write(answer, 0, answer.Length);
					context.Response.Close();
				}
				catch (Exception)
				{
					// A caller that went away does not stop the server.
				}
			}
		}

		/// <summary>
		/// Answers one form (the fields HttpRequestMaster posts) with the JSON text of the reply.
		/// </summary>
		public string Handle(NameValueCollection form)
		{
			lock (_users)
			{
				var uid = form["uid"] ?? "";
				var tid = Int(form["tid"]);
				var user = _users.FirstOrDefault(u => u.Uid == uid);
				if (form["m"] == "M_SUBMIT_SCORE")
				{
					if (user == null)
						_users.Add(user = new User { Uid = uid });
					user.Name = form["uname"];
					user.Avatar = Int(form["uavatar"]);
					user.Best = Int(form["ubestscore"]);
					user.Daily = Int(form["udailyscore"]);
					user.Rate = Int(form["urate"]);
					user.DailyRate = Int(form["udrate"]);
					user.WeeklyRate = Int(form["uwrate"]);
					user.Tid = tid;
					user.Date = DateTime.UtcNow;
				}
				else if (form["m"] != "M_GET_TOP")
				{
					return Error("Unknown method: " + form["m"]);
				}

				var today = _users.Where(u => u.Date.Date == DateTime.UtcNow.Date).ToList();
				var world = _users.OrderByDescending(u => u.Best).ToList();
				var daily = today.OrderByDescending(u => u.Daily).ToList();
				var rateWorld = _users.OrderByDescending(u => u.Rate).ToList();
				var rateDaily = today.OrderByDescending(u => u.DailyRate).ToList();
				var winner = _users.Where(u => u.Tid == tid && u.WeeklyRate > 0).OrderByDescending(u => u.WeeklyRate).FirstOrDefault();
				var friends = new HashSet<string>(JsonSerializer.Deserialize<JsonElement[]>(form["friends"] ?? "[]")
					.Select(f => f.ValueKind == JsonValueKind.String ? f.GetString() : f.GetRawText())) { uid };

				return JsonSerializer.Serialize(new Dictionary<string, object>
				{
					{ "user", user == null ? null : new Dictionary<string, object>
						{
							{ "uid", user.Uid }, { "uname", user.Name }, { "uavatar", user.Avatar }, { "uscore", user.Best },
							{ "udailyscore", user.Daily }, { "urate", user.Rate }, { "udailyrate", user.DailyRate },
							{ "uweeklyrate", user.WeeklyRate }, { "tid", user.Tid },
							{ "udate", user.Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) }
						} },
					{ "worldplace", world.IndexOf(user) + 1 },
					{ "dailyplace", daily.IndexOf(user) + 1 },
					{ "rateworldplace", rateWorld.IndexOf(user) + 1 },
					{ "ratedailyplace", rateDaily.IndexOf(user) + 1 },
					{ "winner", winner == null ? null : Entry(winner, winner.WeeklyRate) },
					{ "rateworld", rateWorld.Select(u => Entry(u, u.Rate)) },
					{ "ratedaily", rateDaily.Select(u => Entry(u, u.DailyRate)) },
					{ "world", world.Select(u => Entry(u, u.Best)) },
					{ "daily", daily.Select(u => Entry(u, u.Daily)) },
					{ "friends", _users.Where(u => friends.Contains(u.Uid)).Select(u => new Dictionary<string, object>
						{ { "uid", u.Uid }, { "uname", u.Name }, { "uavatar", u.Avatar }, { "uscore", u.Best }, { "urate", u.Rate } }) }
				});
			}
		}

		static string Error(string message)
		{
			return JsonSerializer.Serialize(new Dictionary<string, object> { { "Error", message } });
		}

		static Dictionary<string, object> Entry(User user, int score)
		{
			return new Dictionary<string, object> { { "uid", user.Uid }, { "uname", user.Name }, { "uscore", score }, { "uavatar", user.Avatar } };
		}

		static int Int(string text)
		{
			int value;
			int.TryParse(text, out value);
			return value;
		}
	}
}
