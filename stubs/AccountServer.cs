// Stand-in for the game's account web service: a small HTTP server on the loopback address it is
// given. It keeps the accounts in a file (name;password hash;level;experience;kills;deaths), hands a
// token at log-in and orders the ranking itself: by level, then experience, then kills.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

public sealed class AccountServer : IDisposable
{
	sealed class Record
	{
		public string Name, Hash, Token;
		public int Level, Kills, Deaths;
		public float Experience;
	}

	readonly HttpListener listener = new HttpListener();
	readonly string storeFile;
	readonly List<Record> accounts;

	public AccountServer(string address, string storeFile)
	{
		this.storeFile = storeFile;
		accounts = File.ReadAllLines(storeFile).Select(l => l.Split(';')).Where(f => f.Length == 6).Select(f => new Record
		{
			Name = f[0], Hash = f[1], Level = int.Parse(f[2]), Experience = float.Parse(f[3], CultureInfo.InvariantCulture), Kills = int.Parse(f[4]), Deaths = int.Parse(f[5]),
		}).ToList();
		listener.Prefixes.Add(address);
		listener.Start();
		Serve();
	}

	async void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception) when (!listener.IsListening)
			{
				return;
			}
			NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
			(int status, string reply) = Handle(context.Request.Url.AbsolutePath.Trim('/'), form);
			byte[] body = Encoding.UTF8.GetBytes(reply);
			context.Response.StatusCode = status;
			context.Response.OutputStream.Write(body);
			context.Response.Close();
		}
	}

	(int, string) Handle(string page, NameValueCollection form)
	{
		Record account = accounts.Find(a => a.Name == form["username"]);
		switch (page)
		{
			case "register":
				if (account != null)
					return (409, "That name is already taken");
				accounts.Add(new Record { Name = form["username"], Hash = form["password"], Level = 1 });
				File.WriteAllLines(storeFile, accounts.Select(a => string.Join(";", a.Name, a.Hash, a.Level, a.Experience.ToString(CultureInfo.InvariantCulture), a.Kills, a.Deaths)));
				return (200, "Account created");
			case "login":
				if (account == null || account.Hash != form["password"])
					return (403, "Wrong username or password");
				account.Token = Guid.NewGuid().ToString("N");
				return (200, string.Join(";", accounts.IndexOf(account) + 1, account.Token, account.Name, account.Level, account.Experience.ToString(CultureInfo.InvariantCulture), account.Kills, account.Deaths));
			case "position":
				if (account == null || account.Token == null || account.Token != form["token"])
					return (403, "Log in first");
				return (200, Row(Ranking(), account));
			case "ranking":
				List<Record> ranking = Ranking();
				return (200, string.Join("\n", ranking.Select(a => Row(ranking, a))));
		}
		return (404, "No such page");
	}

	List<Record> Ranking() => accounts.OrderByDescending(a => a.Level).ThenByDescending(a => a.Experience).ThenByDescending(a => a.Kills).ToList();

	// What ParseRankingData reads: position;level;name;kills;deaths.
	static string Row(List<Record> ranking, Record a) => string.Join(";", ranking.IndexOf(a) + 1, a.Level, a.Name, a.Kills, a.Deaths);

	public void Dispose() => listener.Close();
}
