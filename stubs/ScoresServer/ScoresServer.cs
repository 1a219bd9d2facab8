// A plain stand-in for the game's web server: the four .php pages that networking_script posts to, with users and scores in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;

public static class ScoresServer
{
	public static Dictionary<string, string> users = new Dictionary<string, string>();
	public static List<(string name, int score, string time)> scores = new List<(string name, int score, string time)>();

	public static void Main(string[] args)
	{
		Serve(Listen(args.Length > 0 ? int.Parse(args[0]) : 8080));
	}

	// The wildcard host lets it answer requests sent to it as an HTTP proxy too.
	public static HttpListener Listen(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://*:" + port + "/");
		listener.Start();
		return listener;
	}

	public static void Serve(HttpListener listener)
	{
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
			(int status, string body) = Answer(context.Request.Url.Segments.Last(), form);
			context.Response.StatusCode = status;
			using (StreamWriter writer = new StreamWriter(context.Response.OutputStream))
			{
				writer.Write(body);
			}
		}
	}

	static (int, string) Answer(string page, NameValueCollection form)
	{
		string name = form["username"], password = form["password"];
		lock (users)
		{
			switch (page)
			{
				case "registration.php":
					if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password)) return (400, "username and password needed");
					if (users.ContainsKey(name)) return (409, "username taken");
					users[name] = password;
					return (200, "registered " + name);
				case "login.php":
					return name != null && users.TryGetValue(name, out string known) && known == password ? (200, "welcome " + name) : (401, "wrong username or password");
				case "inputHighscores.php":
					scores.Add((form["player_name"], int.Parse(form["player_score"]), form["session_length"]));
					return (200, "score stored");
				case "highscores.php":
					return (200, string.Concat(scores.OrderBy(s => s.score).Select(s => s.name + " " + s.score + "\n")));
				default:
					return (404, "no such page");
			}
		}
	}
}
