// The start: does the Unity editor's part (the scenes and their inspector fields) and the player's (mouse and buttons).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// Handles to what Start and Build create, which Do and State read. manager and networking sit
	/// on kept objects and outlast scene loads. Build resets the others at every load, so none of
	/// them points into a removed scene.
	/// </summary>
	public static Game_Manager_Script manager;
	public static networking_script networking;
	public static LoadOnClick levels;
	public static MakeMultiplayer players;
	public static GameObject ball, ghost;
	public static Text shots, winning, leaderboard;

	/// <summary>
	/// Prints the state once, then reads commands from standard input until it ends, printing the
	/// state after each one.
	/// </summary>
	public static void Main()
	{
		Start();
		Console.WriteLine(State());
		for (string line; (line = Console.ReadLine()) != null;)
		{
			Console.WriteLine(Do(line));
		}
	}

	/// <summary>
	/// Clear comes first so that a repeated call starts from an empty world, and BuildScene must be
	/// set before LoadLevel, which calls it. The Text and Canvas fields are filled after
	/// AddComponent has already sent Awake, so only Start, sent on the closing Frame, sees them
	/// set.
	/// </summary>
	public static void Start()
	{
		Engine.Clear();
		Engine.BuildScene = Build;
		GameObject gm = Kept("GameManager");
		manager = gm.AddComponent<Game_Manager_Script>();
		manager.player1Text = gm.AddComponent<Text>();
		manager.player2Text = gm.AddComponent<Text>();
		manager.player1WinningScoreText = gm.AddComponent<Text>();
		manager.player2WinningScoreText = gm.AddComponent<Text>();
		manager.usernametext = gm.AddComponent<Text>();
		manager.login = gm.AddComponent<Canvas>();
		Kept("Username").AddComponent<InputField>();
		Kept("Password").AddComponent<InputField>();
		networking = Kept("Networking").AddComponent<networking_script>();
		Application.LoadLevel("menu");
		Engine.Frame();
	}

	/// <summary>
	/// Objects made here carry DontDestroy and are expected to outlast scene loads, which remove
	/// every object whose keep flag is unset.
	/// </summary>
	static GameObject Kept(string name)
	{
		GameObject o = new GameObject(name);
		o.AddComponent<DontDestroy>();
		return o;
	}

	static GameObject At(string name, float x, float y)
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0f);
		return o;
	}

	static GameObject Box(string name, float x, float y, float width, float height, bool trigger = false)
	{
		GameObject o = At(name, x, y);
		BoxCollider2D box = o.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return o;
	}

	// What the scenes hold; Application.LoadLevel calls it.
	static void Build(string name)
	{
		// LoadOnClick is made in every scene, but MakeMultiplayer only in scenes that are neither
		// levels nor the leaderboard, which is why single and multi use ?. in Do.
		levels = new GameObject("LevelButton").AddComponent<LoadOnClick>();
		players = null;
		ball = ghost = null;
		shots = winning = leaderboard = null;
		// Matches exactly level1 to level6; any other name except leaderboard builds the menu
		// branch.
		if (Regex.IsMatch(name, "^level[1-6]$"))
		{
			Cannon_Script cannon = At("Cannon", -15.85f, 2.52f).AddComponent<Cannon_Script>();
			shots = cannon.shotsFiredText = cannon.gameObject.AddComponent<Text>();
			ball = Box("BowlingBall", -15.85f, 2.52f, 1f, 1f);
			ball.AddComponent<Ball_Script>().thrust = 1500f;
			ball.AddComponent<Rigidbody2D>();
			// The solid walls enclose x -22 to 22 and y -12 to 14. The right wall covers y -12 to
			// -0.48, and the trigger net above it spans y -0.48 to 12, meeting the ceiling.
			Box("Wall", -21f, 1f, 2f, 26f);
			Box("Wall", 0f, 13f, 44f, 2f);
			Box("Wall", 0f, -11f, 44f, 2f);
			Box("Wall", 21f, -6.24f, 2f, 11.52f);
			Net_Script net = Box("Net", 21f, 5.76f, 2f, 12.48f, true).AddComponent<Net_Script>();
			net.thrust = 1000f;
			winning = net.winningText = net.gameObject.AddComponent<Text>();
			ghost = Box("Ghost", -15f, -7f, 1.5f, 1.5f);
			Ghost_Script g = ghost.AddComponent<Ghost_Script>();
			// One waypoint per x, all at y -7, in the order -15, -13, -17.
			g.Path = new[] { -15f, -13f, -17f }.Select(x => At("Waypoint", x, -7f)).ToArray();
			g.BowlingBall = ball;
			g.InterceptObject = new GameObject("InterceptObject");
		}
		else if (name == "leaderboard")
		{
			leaderboard = new GameObject("LeaderboardScores").AddComponent<Text>();
			new GameObject("Leaderboard").AddComponent<RunLeaderboard>().script = networking;
		}
		else
		{
			players = new GameObject("PlayersButton").AddComponent<MakeMultiplayer>();
		}
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Frame();
		}
	}

	/// <summary>
	/// A missing argument raises IndexOutOfRangeException, and a bad number or an unknown or empty
	/// command raises FormatException. Both return the usage line instead of the state; other
	/// exceptions propagate.
	/// </summary>
	public static string Do(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (w.FirstOrDefault())
			{
				case "level": levels.LoadScene(w[1]); Frames(1); break;
				case "single": players?.LoadSceneSingle(w[1]); Frames(1); break;
				case "multi": players?.LoadSceneMulti(w[1]); Frames(1); break;
				case "aim":
					// The camera stub maps world points to the screen unchanged, so X and Y are
					// world coordinates.
					Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0f);
					Input.Press(0);
					Frames(1);
					break;
				// 150 frames of 0.02 s give the shot three seconds of play.
				case "fire": Input.Release(0); Frames(150); break;
				// Input clears the press after the first frame, so the second frame runs with no
				// button down.
				case "right": Input.Press(1); Frames(2); break;
				case "wait": Frames(int.Parse(w[1])); break;
				case "login":
				case "register":
					// Both fields sit on kept objects, so GameObject.Find reaches them in any
					// scene.
					GameObject.Find("Username").GetComponent<InputField>().text = w[1];
					GameObject.Find("Password").GetComponent<InputField>().text = w[2];
					if (w[0] == "login") networking.runUserLogin(); else networking.runUserRegistratoin();
					break;
				case "send": networking.runSendHighScore(); break;
				default: throw new FormatException();
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			return "commands: level NAME | single NAME | multi NAME | aim X Y | fire | right | wait N | login NAME PASSWORD | register NAME PASSWORD | send";
		}
		return State();
	}

	public static string State()
	{
		// Names the enabled texts, for example "Player1 winning " when player 1's text and the
		// net's text show, then both final score texts when the first of them is enabled.
		string shown = (manager.player1Text.enabled ? "Player1 " : "") + (manager.player2Text.enabled ? "Player2 " : "") + (winning != null && winning.enabled ? "winning " : "")
			+ (manager.player1WinningScoreText.enabled ? manager.player1WinningScoreText.text + " " + manager.player2WinningScoreText.text : "");
		string where = ball == null ? "-" : ball.transform.position.x.ToString("0.00") + "," + ball.transform.position.y.ToString("0.00");
		return "scene " + Application.loadedLevelName + " | " + (Game_Manager_Script.GAME_TYPE)Game_Manager_Script.gameType + " | currentLevel " + manager.currentLevel
			+ " | shots " + shots?.text + " | scores " + Game_Manager_Script.player1Score + " " + Game_Manager_Script.player2Score + " | shown " + shown
			+ " | ball " + where + " | ghost " + (ghost == null ? "-" : ((Ghost_Script.GHOST_STATES)Ghost_Script.currentState).ToString())
			+ " | " + (manager.login.enabled ? "login" : "user " + manager.usernametext.text) + (leaderboard == null ? "" : " | leaderboard " + leaderboard.text.Trim().Replace("\n", "; "));
	}
}
