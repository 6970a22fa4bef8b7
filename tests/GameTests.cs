/*
 * Drives the game through Player commands and checks what the scene objects show, what sounds
 * print and what gets saved. The constructor resets every static the game reads, points the save
 * path at a fresh temp folder and starts a leaderboard on a free loopback port. Play captures
 * console output per call. Shows, Labels and Rows read the current scene through Host.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// One class: the game keeps static state. Each test plays the example's scenes with a player's commands
// against its own leaderboard server stand-in.
public class GameTests : IDisposable {
	/// <summary>
	/// Base address of this test's leaderboard, ending in a slash. Seed and Player.Setup both use
	/// it.
	/// </summary>
	readonly string url;
	/// <summary>
	/// Dispose closes it, and LeaderboardDownShowsNoRowsAndNoRank closes it early so requests fail.
	/// </summary>
	readonly HttpListener board;

	public GameTests() {
		// Each test gets an empty folder, so no save file carries over. SaveFileKeepsNameAndBest
		// depends on loadFile finding nothing at first.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		// Statics outlive a test, so name, best, round counter and ranking flags go back to their
		// starting values here.
		SelfPlayManager.name = string.Empty;
		SelfPlayManager.maxScore = 0;
		ApplicationScript.num = 0;
		ApplicationScript.isranking = ApplicationScript.loadDataSuccess = false;
		Host.quit = false;
		// Binding port 0 makes the OS pick a free port. The probe is stopped so the listener can
		// take that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		board = Leaderboard.Serve(url);
	}

	public void Dispose() {
		board.Close();
	}

	static string SaveFile { get { return SaveData.SaveDataPath(SaveData.FILE_SAVEDATA); } }

	void Seed(int count) {
		// Adds names 1_p1 to 1_pN with a score equal to the index, so pN ranks first. For example,
		// Seed(3) gives p3 3, p2 2, p1 1.
		for (int i = 1; i <= count; i++) new WWW(url + "add-pipe/1_p" + i + "/" + i);
	}

	static string Play(params string[] commands) {
		StringWriter output = new StringWriter();
		// Output is redirected anew on each call, so the returned text holds only these commands'
		// output, such as the "♪ name" sound lines.
		Console.SetOut(output);
		foreach (string command in commands) Player.Run(command);
		return output.ToString();
	}

	void Round() {
		// Opens the menu, presses PLAY and lets 1.2 seconds of game time pass, so callers start
		// mid-round.
		Player.Setup(url);
		Play("click PLAY", "wait 1.2");
	}

	static string Shows(string name) {
		Material m = Host.Find(name).GetComponent<MeshRenderer>().material;
		// Gives "material" or "material/texture", for example "bg/day" or "pipe-up/green-up".
		return m.name + (m.mainTexture == null ? "" : "/" + m.mainTexture.name);
	}

	static string[] Labels(string name) {
		// Label texts under the object in child order. For a ranking row these are rank, name and
		// score.
		return Host.Find(name).GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
	}

	static int Rows() {
		// Counts the rows cloned into the ranking list.
		return Host.objects.Count(o => o.name == "tr(Clone)");
	}

	[Fact]
	public void SaveFileKeepsNameAndBest() {
		Assert.False(SaveData.loadFile());
		SelfPlayManager.name = "133_b=o_b";
		SelfPlayManager.maxScore = 12;
		SaveData.saveFile();
		SelfPlayManager.name = string.Empty;
		SelfPlayManager.maxScore = 0;
		Assert.True(SaveData.loadFile());
		Assert.Equal("133_b=o_b", SelfPlayManager.name);
		Assert.Equal(12, SelfPlayManager.maxScore);
		// The stored form is name=best. Reading back a name that itself holds "=" still gives best
		// 12.
		Assert.Equal("133_b=o_b=12", File.ReadAllText(SaveFile));
	}

	[Fact]
	public void MenuOpensWithHeadersSaveBoardAndMovingArt() {
		File.WriteAllText(SaveFile, "7_amy=12");
		Seed(1);
		// Column headers follow CurrentUICulture: English for en-US, Chinese for zh-CN.
		foreach (string[] headers in new[] { new[] { "en-US", "Ranking", "Name", "Score" }, new[] { "zh-CN", "名次", "姓名", "分数" } }) {
			CultureInfo.CurrentUICulture = new CultureInfo(headers[0]);
			Player.Setup(url);
			Assert.Equal(headers.Skip(1), Host.objects.First(o => o.name == "head").GetComponentsInChildren<UILabel>().Select(l => l.text));
		}
		Assert.Equal("7_amy", SelfPlayManager.name);
		Assert.Equal(12, SelfPlayManager.maxScore);
		string[] frames = Enumerable.Range(0, 3).Select(i => { Play("wait 0.2"); return Shows("title"); }).ToArray();
		// Frames are sorted because the starting frame may differ.
		Assert.Equal(new[] { "bird-0", "bird-1", "bird-2" }, frames.OrderBy(f => f));
		Assert.True(ApplicationScript.loadDataSuccess);
		Assert.Equal("1_p1", ((User)highScores.instance.listData[0]).username);
		float x = Host.Find("ground").transform.position.x;
		Play("wait 0.5");
		Assert.True(Host.Find("ground").transform.position.x < x);
		// After 3 seconds the ground has moved back to a positive x.
		Play("wait 3");
		Assert.True(Host.Find("ground").transform.position.x > 0);
		Application.LoadLevel("game");
		Play("wait 0.1");
		// The Music object is expected to survive the scene change.
		Assert.NotNull(Host.Find("Music"));
	}

	[Fact]
	public void PlayOnMenuOpensGame() {
		Player.Setup(url);
		Assert.Contains("♪ button", Play("click PLAY"));
		Assert.Equal("game", Host.level);
	}

	[Fact]
	public void RoundShowsBirdBackgroundPipesAndZero() {
		Round();
		string frame = Shows("bird");
		Play("wait 0.1");
		Assert.Matches("^(blue|yellow|red)-[012]$", frame);
		Assert.NotEqual(frame, Shows("bird"));
		// Bird colour is one of three; the frame advances while the colour stays the same.
		Assert.StartsWith(frame.Split('-')[0], Shows("bird"));
		Assert.Equal("bg/day", Shows("bg"));
		Assert.Equal("pipe-up/green-up", Shows("up"));
		Assert.Equal("0", Shows("score(Clone)"));
		Play("wait 1");
		Assert.Equal(2, Host.objects.Count(o => o.name.StartsWith("pipe")));
	}

	[Fact]
	public void PassingGapScores() {
		Round();
		// Passing the gap removes the center trigger, so the same gap cannot score twice.
		Assert.Contains("♪ point", Play("hit center"));
		Assert.Null(Host.Find("center"));
		Assert.Equal("1", Shows("score(Clone)"));
		Assert.Single(Host.objects, o => o.name == "score(Clone)");
	}

	[Fact]
	public void CrashEndsRoundWithScoreBestAndSave() {
		Round();
		string output = Play("hit center", "hit ground");
		// Crash sounds come in this order.
		Assert.Contains("♪ die\n♪ hit\n♪ swoosh", output.Replace("\r", ""));
		Play("wait 0.2");
		string bird = Shows("bird");
		Play("wait 1.5");
		// After the crash the bird's frame stops changing.
		Assert.Equal(bird, Shows("bird"));
		Assert.Single(Host.objects, o => o.name.StartsWith("pipe"));
		Assert.NotNull(Host.Find("gameover"));
		Assert.Equal("1", Shows("final(Clone)"));
		Assert.Equal("1", Shows("best(Clone)"));
		Assert.NotNull(Host.Find("new"));
		Assert.False(Host.Find("medal").GetComponent<MeshRenderer>().enabled);
		// An empty name with best 1.
		Assert.Equal("=1", File.ReadAllText(SaveFile));
	}

	[Fact]
	public void MedalFollowsBandOfNewBestOnly() {
		Player.Setup(url);
		// Tuples are (old best, score, medal). "none" means no new best and no medal object. null
		// means a new best with the medal hidden, as with (8, 9): 9 beats 8 but is under 10.
		// Bronze covers 10 to 29, silver 30 to 49, gold 50 to 69, and platinum starts at 70.
		foreach (var (best, score, medal) in new[] { (5, 5, "none"), (8, 9, null), (9, 10, "bronze"), (0, 29, "bronze"), (0, 30, "silver"), (0, 49, "silver"), (0, 50, "gold"), (0, 69, "gold"), (0, 70, "platinum") }) {
			Application.LoadLevel("game");
			Play("wait 0.1");
			SelfPlayManager.maxScore = best;
			SelfPlayManager.Instance.num = score;
			Play("hit ground");
			Assert.Equal(medal != "none", Host.Find("new") != null);
			GameObject shown = Host.Find("medal");
			Assert.Equal(medal, shown == null ? "none" : shown.GetComponent<MeshRenderer>().enabled ? Shows("medal").Split('/')[1] : null);
		}
	}

	[Fact]
	public void PlayAgainStepsRoundCounterAndBackground() {
		Round();
		// Playing again adds one to the round counter, giving a night background and red pipes.
		Play("hit ground", "click Play", "wait 1.2");
		Assert.Equal(1, ApplicationScript.num);
		Assert.Null(Host.Find("gameover"));
		Assert.Equal("bg/night", Shows("bg"));
		Assert.Equal("pipe-up/red-up", Shows("up"));
		ApplicationScript.num = 9;
		// From 9 the counter wraps to 0 and the day background returns.
		Play("hit ground", "click Play", "wait 0.1");
		Assert.Equal(0, ApplicationScript.num);
		Assert.Equal("bg/day", Shows("bg"));
	}

	[Fact]
	public void RankingFromGameOverAsksNameThenSubmitsBest() {
		Seed(2);
		Round();
		Play("hit center", "hit ground", "click Ranking", "ok", "wait 0.05");
		Assert.Contains("label Enter 16 characters or less(no special characters)", Host.gui);
		// "ninechars" is rejected here, leaving both name and save file unchanged.
		Play("type ninechars", "ok");
		Assert.Equal(string.Empty, SelfPlayManager.name);
		Assert.Equal("=1", File.ReadAllText(SaveFile));
		Play("type bob", "ok");
		// An accepted name is stored behind a numeric prefix and an underscore.
		Assert.Matches("^[0-9]+_bob$", SelfPlayManager.name);
		Assert.Equal(SelfPlayManager.name + "=1", File.ReadAllText(SaveFile));
		string output = Play("click Ranking", "wait 0.1", "look");
		Assert.Equal("start", Host.level);
		Assert.Contains("AirScript", output);
		// Against seeds p1 (1) and p2 (2), bob's 1 ranks third.
		Assert.Contains("my-rank: 3\nmy-name: bob\nmy-score: 1\npage: Global Top 1000", output.Replace("\r", ""));
		Assert.Equal(3, Rows());
	}

	[Fact]
	public void RankOnMenuAsksNameThenShowsBoard() {
		Seed(3);
		Player.Setup(url);
		Play("click Rank", "ok", "wait 0.05");
		Assert.Contains("label Enter 8 characters or less(no special characters)", Host.gui);
		Play("type a_my", "ok", "click Rank", "wait 0.1");
		// The shown name drops the prefix. A score missing from the board shows "无名次" instead of a
		// rank.
		Assert.Equal(new[] { "无名次", "a_my", "0", "Global Top 1000" }, new[] { "my-rank", "my-name", "my-score", "page" }.Select(n => Labels(n)[0]));
		Assert.Equal(3, Rows());
		Assert.Equal(new[] { "1", "p3", "3" }, Labels("tr(Clone)"));
	}

	[Fact]
	public void BoardKeepsTopThousandAndFindsPlayerByEscapedName() {
		Seed(1001);
		// The space in the name is escaped in the URL, and the board still matches the player by
		// it.
		new WWW(url + "add-pipe/" + WWW.EscapeURL("1_a b") + "/5000");
		SelfPlayManager.name = "1_a b";
		Player.Setup(url);
		Play("click Rank", "wait 0.1");
		// 1002 entries exist, but only 1000 rows are shown.
		Assert.Equal(1000, Rows());
		Assert.Equal("1", Labels("my-rank")[0]);
		Assert.Equal("5000", Labels("my-score")[0]);
	}

	[Fact]
	public void NextAndPreviousPageTheFixedRowsWithinBounds() {
		Seed(25);
		SelfPlayManager.name = "1_zed";
		Player.Setup(url);
		Play("click Rank", "wait 0.1", "click NEXT", "click NEXT", "click NEXT");
		// Ten rows per page give 25 records three pages. Extra NEXT clicks stay on page 3, which
		// starts at rank 21.
		Assert.Equal("共25条记录   3/3 ", Labels("page")[0]);
		Assert.Equal(new[] { "21", "p5", "5" }, Labels("row1"));
		// Page 3 holds only five records, so row6 is blank.
		Assert.Equal(new[] { "", "", "" }, Labels("row6"));
		Play("click PREVIOUS", "click PREVIOUS", "click PREVIOUS");
		Assert.Equal("共25条记录   1/3 ", Labels("page")[0]);
		Assert.Equal(new[] { "1", "p25", "25" }, Labels("row1"));
	}

	[Fact]
	public void BackClosesPanelEscapeLeavesRankingThenQuits() {
		Seed(2);
		SelfPlayManager.name = "1_zed";
		ApplicationScript.isranking = true;
		Player.Setup(url);
		Play("wait 0.1");
		Assert.Equal(3, Rows());
		Play("click BACK");
		Assert.Null(Host.Find("ranking"));
		Play("click Rank", "key Escape", "wait 0.1");
		// The first Escape leaves ranking mode and removes the rows.
		Assert.False(ApplicationScript.isranking);
		Assert.Null(Host.Find("ranking"));
		Assert.Equal(0, Rows());
		// A second Escape quits.
		Assert.Contains("Quit......", Play("key Escape"));
		Assert.True(Host.quit);
	}

	[Fact]
	public void BestSurvivesRestart() {
		Round();
		Play("hit center", "hit ground");
		// Clearing the statics makes the next round read best from the save file.
		SelfPlayManager.name = string.Empty;
		SelfPlayManager.maxScore = 0;
		Round();
		Play("hit ground");
		Assert.Equal("1", Shows("best(Clone)"));
	}

	[Fact]
	public void LeaderboardDownShowsNoRowsAndNoRank() {
		// With the leaderboard closed, requests fail: no rank, zero records, page 1/1, and NEXT
		// does not move.
		board.Close();
		SelfPlayManager.name = "1_zed";
		Player.Setup(url);
		Play("click Rank", "wait 0.1", "click NEXT");
		Assert.Equal("无名次", Labels("my-rank")[0]);
		Assert.Equal("共0条记录   1/1 ", Labels("page")[0]);
		Assert.Equal(0, Rows());
	}
}
