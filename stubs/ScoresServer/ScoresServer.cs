// A plain stand-in for the game's web server: the four .php pages that networking_script posts to, with users and scores in memory.
// Clients reach it as their HTTP proxy: pages asked for over http come as plain requests, those over https through a tunnel (CONNECT),
// in which it shows a certificate for the host asked, made once and trusted in this user's .NET certificate stores, as `dotnet dev-certs` does.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;

public static class ScoresServer
{
	public static Dictionary<string, string> users = new Dictionary<string, string>();
	public static List<(string name, int score, string time)> scores = new List<(string name, int score, string time)>();

	public static void Main(string[] args)
	{
		Serve(Listen(args.Length > 0 ? int.Parse(args[0]) : 8080));
	}

	public static TcpListener Listen(int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		return listener;
	}

	public static void Serve(TcpListener listener)
	{
		while (true)
		{
			using TcpClient client = listener.AcceptTcpClient();
			Stream stream = client.GetStream();
			(string[] request, int length) = Head(stream);
			bool secure = request[0] == "CONNECT";
			if (secure)
			{
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
				SslStream tls = new SslStream(stream);
				tls.AuthenticateAsServer(Certificate(request[1].Split(':')[0]));
				stream = tls;
				(request, length) = Head(stream);
			}
			byte[] body = new byte[length];
			stream.ReadExactly(body);
			NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
			(int status, string text) = Answer(request[1].Split('/').Last(), form, secure);
			byte[] answer = Encoding.UTF8.GetBytes(text);
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + (HttpStatusCode)status + "\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n"));
			stream.Write(answer);
		}
	}

	// A request's first line, split in words, and the length of the body that follows its head.
	static (string[], int) Head(Stream stream)
	{
		string[] request = Line(stream).Split(' ');
		int length = 0;
		for (string line; (line = Line(stream)) != "";)
		{
			if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
		}
		return (request, length);
	}

	static string Line(Stream stream)
	{
		StringBuilder line = new StringBuilder();
		for (int b; (b = stream.ReadByte()) != '\n';)
		{
			if (b < 0) throw new EndOfStreamException();
			if (b != '\r') line.Append((char)b);
		}
		return line.ToString();
	}

	// The certificate for a host: made once, kept with its key in this user's store, and trusted in this user's root store.
	static X509Certificate2 Certificate(string host)
	{
		using X509Store mine = new X509Store(StoreName.My, StoreLocation.CurrentUser);
		mine.Open(OpenFlags.ReadWrite);
		X509Certificate2 made = mine.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, "CN=" + host, false)
			.Find(X509FindType.FindByTimeValid, DateTime.Now, false).FirstOrDefault(c => c.HasPrivateKey);
		if (made == null)
		{
			CertificateRequest request = new CertificateRequest("CN=" + host, ECDsa.Create(), HashAlgorithmName.SHA256);
			SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
			names.AddDnsName(host);
			request.CertificateExtensions.Add(names.Build());
			request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
			made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
			mine.Add(made);
			using X509Store roots = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
			roots.Open(OpenFlags.ReadWrite);
			roots.Add(X509CertificateLoader.LoadCertificate(made.RawData));
		}
		return made;
	}

	static (int, string) Answer(string page, NameValueCollection form, bool secure)
	{
		string name = form["username"], password = form["password"];
		if (password != null && !secure) return (403, "passwords only over https");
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
