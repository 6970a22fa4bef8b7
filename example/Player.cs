// The host's part of the Unity player: lays out the scenes "start" and "game" as the editor did, with blank
// named art, loads "start", then plays the player's commands from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player {
	/// <summary>
	/// One skin object, handed to the menu script and to the game's ranking script, so both scenes
	/// draw with the same styles.
	/// </summary>
	static readonly GUISkin skin = new GUISkin();

	/// <summary>
	/// Runs against the leaderboard at the first argument, or a local default, and plays standard
	/// input a line at a time until a script quits or input ends.
	/// </summary>
	public static void Main(string[] args) {
		Setup(args.Length > 0 ? args[0] : "http://127.0.0.1:8000");
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) Run(line);
	}

	// board: the leaderboard server's address.
	public static void Setup(string board) {
		// The builders are stored, not run: each Load clears the previous root objects and calls
		// the builder again, so the start scene is rebuilt with the same trimmed address whenever
		// it loads. The frame after loading lets the new scripts run Start before the first
		// command.
		Host.scenes["start"] = () => Menu(board.TrimEnd('/'));
		Host.scenes["game"] = Game;
		Host.Load("start");
		Host.Frame();
	}

	public static void Run(string line) {
		// At most two parts: the first word picks the command and the rest, spaces kept, is its
		// argument, so "type my name" sets typed to "my name". A blank line leaves words[0] empty
		// and prints the help.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : string.Empty;
		int frames = 1;
		switch (words[0]) {
			case "click": Host.Click(arg); break;
			// A name that is not a KeyCode member makes Enum.Parse throw out of Run.
			case "key": Host.key = Enum.Parse<KeyCode>(arg); break;
			// Unlike a click or key, typed text and ok stay set after the frame until a text field
			// or button in OnGUI reads and clears them.
			case "type": Host.typed = arg; break;
			case "ok": Host.press = true; break;
			case "hit": Host.Hit(arg); break;
			// Seconds become frames of Host.dt, at least one: "wait 1" gives 1 / 0.05 = 20 frames,
			// while "wait 0.01" rounds 0.2 to 0 and still runs 1. The invariant culture keeps
			// "0.5" readable under any locale.
			case "wait": frames = Math.Max(1, (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Host.dt)); break;
			case "look": Look(); break;
			default: Console.WriteLine("commands: click NAME, key Escape, type TEXT, ok, hit NAME, wait SECONDS, look"); break;
		}
		// Each command ends with its frames, so a click or key is seen within one frame; the loop
		// stops as soon as a frame sets quit.
		for (int i = 0; i < frames && !Host.quit; i++) Host.Frame();
	}

	// The level, each active object that shows something, and the GUI drawn last frame.
	static void Look() {
		// A renderer with no texture prints as "bird: bird x=-1.50". The gui list is what the last
		// frame's OnGUI drew, since Frame clears it just before OnGUI.
		Console.WriteLine("level " + Host.level);
		foreach (GameObject o in Host.objects.Where(o => o.activeInHierarchy)) {
			UILabel label = o.GetComponent<UILabel>();
			MeshRenderer r = o.GetComponent<MeshRenderer>();
			if (label != null && label.text != string.Empty) {
				Console.WriteLine(o.name + ": " + label.text);
			} else if (r != null && r.enabled) {
				Texture t = r.material.mainTexture;
				Console.WriteLine(o.name + ": " + r.material.name + (t == null ? "" : "/" + t.name) + " x=" + o.transform.position.x.ToString("0.00", CultureInfo.InvariantCulture));
			}
		}
		if (Host.gui.Count > 0) Console.WriteLine("gui: " + string.Join(" | ", Host.gui));
	}

	/// <summary>
	/// Names matter: click, hit and look find objects by the name given here.
	/// </summary>
	static void Menu(string board) {
		Obj("Music").AddComponent<DonObjectScript>();
		Obj("title", null, Mat("bird-0")).AddComponent<Dicky>().dickyMaterial = Mats("bird-0", "bird-1", "bird-2");
		Ground();
		Obj("PLAY", null, Mat("PLAY"));
		Obj("Rank", null, Mat("Rank"));
		highScores scores = Obj("leaderboard").AddComponent<highScores>();
		scores.PRIVATEURL = scores.PUBLICURL = board;

		// The panel starts inactive, so nothing under it is listed by look or clickable until a
		// script activates it.
		GameObject ranking = Obj("ranking", null, null, false);
		SettingMainControllerScript menu = Obj("menu").AddComponent<SettingMainControllerScript>();
		GameObject head = Row("head", ranking);
		// Row makes its labels in the order mingci, name, score, so children 0, 1 and 2 of head
		// are those three.
		menu.mingcis = new[] { head.transform.GetChild(0).gameObject };
		menu.names = new[] { head.transform.GetChild(1).gameObject };
		menu.scores = new[] { head.transform.GetChild(2).gameObject };
		menu.rankingUI = ranking;
		menu.buttonAudio = Obj("button").AddComponent<AudioSource>();
		menu.mySkin = skin;
		menu.user_mc = Obj("my-rank", ranking).AddComponent<UILabel>();
		menu.user_name = Obj("my-name", ranking).AddComponent<UILabel>();
		menu.user_score = Obj("my-score", ranking).AddComponent<UILabel>();
		menu.pageMessage = Obj("page", ranking).AddComponent<UILabel>();
		menu.trs = Enumerable.Range(1, 10).Select(i => Row("row" + i, ranking)).ToArray();
		GameObject top = Obj("top", ranking);
		top.AddComponent<UIGrid>();
		menu.table = top.transform;
		menu.dpContents = top.AddComponent<UIDraggablePanel>();
		// Being inactive, this template row is skipped by Find and by FindGameObjectsWithTag.
		menu.tr = Row("tr", ranking);
		menu.tr.tag = "tr";
		menu.tr.SetActive(false);
		menu.tr.AddComponent<UIDragPanelContents>();
		foreach (string button in new[] { "NEXT", "PREVIOUS", "BACK" }) Obj(button, ranking, Mat(button));
	}

	static void Game() {
		GameObject bg = Obj("bg", null, Mat("bg"));
		Ground();
		Material up = Mat("pipe-up"), down = Mat("pipe-down");
		RundomObstaclesScript obstacles = Obj("obstacles").AddComponent<RundomObstaclesScript>();
		obstacles.bg = bg;
		obstacles.bgTexture01 = Tex("day");
		obstacles.bgTexture02 = Tex("night");
		obstacles.obstacleImageUp01 = Tex("green-up");
		obstacles.obstacleImageUp02 = Tex("red-up");
		obstacles.obstacleImageDown01 = Tex("green-down");
		obstacles.obstacleImageDown02 = Tex("red-down");
		obstacles.upMaterial = up;
		obstacles.downMaterial = down;
		obstacles.obstacles = Enumerable.Range(0, 3).Select(i => Pipe("pipe" + i, up, down)).ToArray();
		Obj("start").AddComponent<StartGameScript>();

		GameObject panel = Obj("gameover", null, Mat("gameover"), false);
		GameObject birdObject = Obj("bird", null, Mat("bird"));
		birdObject.transform.position = new Vector3(-1.5f, 2, 0);
		birdObject.AddComponent<Rigidbody>();
		SelfPlayManager bird = birdObject.AddComponent<SelfPlayManager>();
		bird.blueMaterial_0 = Mats("blue-0", "blue-1", "blue-2");
		bird.yellowMaterial_1 = Mats("yellow-0", "yellow-1", "yellow-2");
		bird.redMaterial_2 = Mats("red-0", "red-1", "red-2");
		// Materials named "0" to "9", so index i of numMaterial is digit i.
		bird.numMaterial = Mats(Enumerable.Range(0, 10).Select(i => i.ToString()).ToArray());
		bird.hitAudio = Obj("hit").AddComponent<AudioSource>();
		bird.dieAudio = Obj("die").AddComponent<AudioSource>();
		bird.pointAudio = Obj("point").AddComponent<AudioSource>();
		bird.swooshingAudio = Obj("swoosh").AddComponent<AudioSource>();
		bird.ui_gameover = panel;
		bird.numObject = Obj("score", null, Mat("0"), false);
		bird.scoreObject = Obj("final", panel, Mat("0"), false);
		bird.bestObject = Obj("best", panel, Mat("0"), false);
		bird.newObject = Obj("new", panel, Mat("new"), false);
		bird.jinbiObject = Obj("medal", panel, Mat("medal"), false);
		bird.jinbiTextures = new[] { Tex("bronze"), Tex("silver"), Tex("gold"), Tex("platinum") };
		AudioSource button = Obj("button").AddComponent<AudioSource>();
		Obj("Play", panel, Mat("Play")).AddComponent<PlayGameScript>().buttonAudio = button;
		RankingGameScript rank = Obj("Ranking", panel, Mat("Ranking")).AddComponent<RankingGameScript>();
		rank.buttonAudio = button;
		rank.mySkin = skin;
	}

	static void Ground() {
		GameObject ground = Obj("ground", null, Mat("ground"));
		ground.AddComponent<ProgressBar>().sleep = -2;
		ground.AddComponent<Collider>();
	}

	// A pipe prefab: the two pipes and the gap between them, which the bird scores by passing.
	static GameObject Pipe(string name, Material up, Material down) {
		GameObject pipe = Obj(name);
		Obj("up", pipe, up).AddComponent<Collider>();
		Obj("down", pipe, down).AddComponent<Collider>();
		Obj("center", pipe).AddComponent<Collider>();
		return Host.Prefab(pipe);
	}

	// A ranking row: labels mingci, name and score.
	static GameObject Row(string name, GameObject parent) {
		GameObject row = Obj(name, parent);
		foreach (string label in new[] { "mingci", "name", "score" }) Obj(label, row).AddComponent<UILabel>();
		return row;
	}

	/// <summary>
	/// Every object made here joins Host.objects; a material adds a renderer, which look prints,
	/// and active false hides the object and its children.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, Material material = null, bool active = true) {
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.parent = parent.transform;
		if (material != null) o.AddComponent<MeshRenderer>().material = material;
		o.SetActive(active);
		return o;
	}

	/// <summary>
	/// Art is blank: a material or texture carries only its name.
	/// </summary>
	static Material Mat(string name) {
		return new Material { name = name };
	}

	static Material[] Mats(params string[] names) {
		return names.Select(Mat).ToArray();
	}

	static Texture Tex(string name) {
		return new Texture { name = name };
	}
}
