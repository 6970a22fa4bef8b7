// A stand-in for the dreamlo leaderboard web service, on the loopback address given on the command line.
// .../add-pipe/NAME/SCORE keeps NAME's best score and answers as .../pipe does: the board, a line
// "NAME|SCORE" per name, best first. Kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class Leaderboard {
	public static void Main(string[] args) {
		string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8000/";
		Serve(prefix);
		Console.WriteLine("leaderboard on " + prefix);
		Thread.Sleep(Timeout.Infinite);
	}

	public static HttpListener Serve(string prefix) {
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix.TrimEnd('/') + "/");
		listener.Start();
		_ = Answer(listener, new Dictionary<string, int>());
		return listener;
	}

	static async Task Answer(HttpListener listener, Dictionary<string, int> board) {
		while (true) {
			HttpListenerContext context = await listener.GetContextAsync();
			string[] path = context.Request.Url.AbsolutePath.Split('/');
			int add = Array.IndexOf(path, "add-pipe");
			if (add >= 0 && add + 2 < path.Length && int.TryParse(path[add + 2], out int score)) {
				string name = Uri.UnescapeDataString(path[add + 1]);
				board[name] = Math.Max(score, board.GetValueOrDefault(name, score));
			} else if (add >= 0 || path[path.Length - 1] != "pipe") {
				context.Response.StatusCode = 404;
			}
			byte[] text = Encoding.UTF8.GetBytes(string.Concat(board.OrderByDescending(e => e.Value).Select(e => e.Key + "|" + e.Value + "\n")));
			context.Response.Close(text, false);
		}
	}
}
