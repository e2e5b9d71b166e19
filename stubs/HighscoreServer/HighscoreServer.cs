// Stand-in for the game's highscore server (addscore.php, display.php, rankget.php): keeps the scores in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public class HighscoreServer
{
	const string secretKey = "YOUR_SECRET_KEY";
	List<(string name, int score)> scores = new List<(string, int)>();

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		new HighscoreServer(port);
		Console.WriteLine("highscore server on port " + port);
		Thread.Sleep(Timeout.Infinite);
	}

	public HighscoreServer(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://*:" + port + "/");
		listener.Start();
		new Thread(() =>
		{
			while(true)
				Answer(listener.GetContext());
		}) { IsBackground = true }.Start();
	}

	void Answer(HttpListenerContext context)
	{
		var query = context.Request.QueryString;
		int.TryParse(query["score"], out int score);
		string answer = "";
		lock(scores)
			switch(context.Request.Url.AbsolutePath)
			{
				case "/addscore.php":
					string hash = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(query["name"] + query["score"] + secretKey)));
					if(hash == query["hash"])
						scores.Add((query["name"], score));
					else
						context.Response.StatusCode = 403;
					break;
				case "/display.php":
					answer = string.Concat(scores.OrderByDescending(s => s.score).Take(10).Select(s => s.name + "\t" + s.score + "\n"));
					break;
				case "/rankget.php":
					answer = "Your rank: " + (1 + scores.Count(s => s.score > score));
					break;
				default:
					context.Response.StatusCode = 404;
					break;
			}
		byte[] body = Encoding.UTF8.GetBytes(answer);
		context.Response.OutputStream.Write(body);
		context.Response.Close();
	}
}
