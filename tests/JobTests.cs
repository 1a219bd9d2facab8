/*
 * Runs the example game through Game.Do commands and checks its statics and scene objects, with
 * ScoresServer as the web backend. The static constructor starts the server once, and every test
 * then gets a fresh world from its constructor. Tests run one at a time because Game, the engine
 * stubs and the scripts share static state. The server's users and scores persist across tests, so
 * each test registers its own name.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/jobs.md, each on fresh scenes built by the example, as a player plays them.
public class JobTests
{
	/// <summary>
	/// Port 0 lets the system pick a free port. Setting HttpClient.DefaultProxy sends every WWW
	/// post through the server, and over https that goes through its CONNECT tunnel.
	/// </summary>
	static JobTests()
	{
		TcpListener listener = ScoresServer.Listen(0);
		new Thread(() => ScoresServer.Serve(listener)) { IsBackground = true }.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
	}

	/// <summary>
	/// inMotion is static and survives Engine.Clear, so it is reset here before Game.Start rebuilds
	/// the world.
	/// </summary>
	public JobTests()
	{
		Ball_Script.inMotion = false;
		Game.Start();
	}

	/// <summary>
	/// Aims level with the cannon at y 2.52 towards x 20, the left edge of the net, which spans y
	/// -0.48 to 12; "fire" then plays 150 frames.
	/// </summary>
	static void ShootIntoNet()
	{
		Game.Do("aim 20 2.52");
		Game.Do("fire");
	}

	static void AssertAtCannon()
	{
		// Compares to three decimal places, since the ball is expected back at the cannon's spawn
		// point.
		Assert.Equal(-15.85f, Game.ball.transform.position.x, 3);
		Assert.Equal(2.52f, Game.ball.transform.position.y, 3);
	}

	/// <summary>
	/// Login before registering must fail. After a good login, five frames of 0.02 s should make
	/// timeSinceLog 0.1.
	/// </summary>
	[Fact]
	public void LogIn()
	{
		Game.Do("login ann pw");
		Assert.True(Game.manager.login.enabled);
		Game.Do("register ann pw");
		Game.Do("login ann wrong");
		Assert.True(Game.manager.login.enabled);
		Assert.False(networking_script.logged);
		Game.Do("login ann pw");
		Assert.False(Game.manager.login.enabled);
		Assert.True(networking_script.logged);
		Assert.Equal("ann", Game.manager.usernametext.text);
		Game.Do("wait 5");
		Assert.Equal(0.1f, Game.manager.timeSinceLog, 4);
	}

	/// <summary>
	/// level3 is expected as currentLevel 2, and the value should stay 2 after returning to the
	/// menu. The unkept ball goes, but the kept GameManager keeps the same component.
	/// </summary>
	[Fact]
	public void PickLevel()
	{
		Game.Do("level level3");
		Assert.Equal(2, Game.manager.currentLevel);
		Assert.Equal("level3", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("BowlingBall"));
		Assert.Same(Game.manager, GameObject.Find("GameManager").GetComponent<Game_Manager_Script>());
		Game.Do("level menu");
		Assert.Equal(2, Game.manager.currentLevel);
		Assert.Null(GameObject.Find("BowlingBall"));
	}

	[Fact]
	public void PickPlayers()
	{
		Game_Manager_Script.player1Score = 4;
		Game.Do("multi menu");
		Assert.Equal((int)Game_Manager_Script.GAME_TYPE.PVP, Game_Manager_Script.gameType);
		Assert.Equal(0, Game_Manager_Script.player1Score);
		Assert.True(Game.manager.player1Text.enabled);
		Game.Do("single level2");
		Assert.Equal((int)Game_Manager_Script.GAME_TYPE.PVE, Game_Manager_Script.gameType);
		Assert.Equal("level2", Application.loadedLevelName);
	}

	/// <summary>
	/// The target (-12.85, 5.52) is 3 right and 3 up from the cannon at (-15.85, 2.52), so the
	/// expected angle is 45° and the ball moves equally in x and y. A second shot fired while the
	/// ball is still moving must not be counted.
	/// </summary>
	[Fact]
	public void AimAndFire()
	{
		Game.Do("level level1");
		Game.Do("aim -12.85 5.52");
		Assert.Equal(45f, GameObject.Find("Cannon").transform.rotation.eulerAngles.z, 2);
		Input.Release(0);
		Game.Do("wait 2");
		Vector3 moved = Game.ball.transform.position - new Vector3(-15.85f, 2.52f, 0f);
		Assert.True(moved.x > 0.5f);
		Assert.Equal(moved.x, moved.y, 3);
		Assert.Equal("1", Game.shots.text);
		ShootIntoNet();
		Assert.Equal("1", Game.shots.text);
	}

	/// <summary>
	/// arrayOfInts[1] is expected to count shots on level2, the second level.
	/// </summary>
	[Fact]
	public void BallInNet()
	{
		Game.Do("level level2");
		ShootIntoNet();
		Assert.True(Game.winning.enabled);
		Assert.True(Game_Manager_Script.inNet);
		Assert.Equal(1, Game.manager.arrayOfInts[1]);
		Assert.True(Game.ball.transform.position.y < 0f);
	}

	/// <summary>
	/// After two shots on level1 in single play, arrayOfInts[0] should be 2. In multiplayer each
	/// player scores one; the third right click should clear the final scores and return to player
	/// 1's turn.
	/// </summary>
	[Fact]
	public void RightClick()
	{
		Game.Do("level level1");
		Game.Do("aim -12.85 5.52");
		Input.Release(0);
		Game.Do("wait 5");
		Game.Do("right");
		AssertAtCannon();
		ShootIntoNet();
		Game.Do("right");
		Assert.Equal(0, Game_Manager_Script.player1Score);
		Assert.False(Game_Manager_Script.inNet);
		Assert.False(Game.winning.enabled);
		Assert.Equal(2, Game.manager.arrayOfInts[0]);
		Game.Do("level menu");
		Game.Do("multi level1");
		ShootIntoNet();
		Game.Do("right");
		Assert.False(Game_Manager_Script.isPlayer1Turn);
		Assert.True(Game.manager.player2Text.enabled);
		Assert.False(Game.winning.enabled);
		AssertAtCannon();
		ShootIntoNet();
		Game.Do("right");
		Assert.True(Game.manager.player2WinningScoreText.enabled);
		Assert.Equal("Player1: 1", Game.manager.player1WinningScoreText.text);
		Assert.Equal("Player2: 1", Game.manager.player2WinningScoreText.text);
		Game.Do("right");
		Assert.False(Game.manager.player2WinningScoreText.enabled);
		Assert.True(Game_Manager_Script.isPlayer1Turn);
		Assert.Equal((int)Game_Manager_Script.GAME_TYPE.PVP, Game_Manager_Script.gameType);
		Assert.True(Game.manager.player1Text.enabled);
		AssertAtCannon();
	}

	/// <summary>
	/// level's own frame plus ten more make 11 frames, expected to move the ghost from x -15 by
	/// 0.44 toward the waypoint at -13. The intercept point should lie at the ghost's x and the
	/// shot's y of 2.52.
	/// </summary>
	[Fact]
	public void Ghost()
	{
		Game.Do("level level1");
		Game.Do("wait 10");
		Assert.Equal(new Vector2(-14.56f, -7f), (Vector2)Game.ghost.transform.position);
		Game.Do("aim 20 2.52");
		Input.Release(0);
		Game.Do("wait 2");
		Vector3 meet = GameObject.Find("InterceptObject").transform.position;
		Assert.Equal(Game.ghost.transform.position.x, meet.x, 3);
		Assert.Equal(2.52f, meet.y, 3);
		Game.Do("right");
		Game.Do("aim -14.5 -7");
		Input.Release(0);
		Game.Do("wait 40");
		// After the ball is aimed at the ghost, the ghost should be in SHOOT and should hold the
		// ball still for 20 frames.
		Assert.Equal((int)Ghost_Script.GHOST_STATES.SHOOT, Ghost_Script.currentState);
		Vector3 held = Game.ball.transform.position;
		Game.Do("wait 20");
		Assert.Equal(held, Game.ball.transform.position);
		// A net that only a shot up and to the left reaches without a bounce.
		GameObject.Find("Net").transform.position = new Vector3(-19f, 1f, 0f);
		Game.Do("wait 30");
		Vector2 shot = Game.ball.GetComponent<Rigidbody2D>().velocity;
		Assert.True(shot.x < 0f && shot.y > 0f);
		Game.Do("wait 100");
		Assert.Equal(3, Game_Manager_Script.player1Score);
		Assert.False(Game_Manager_Script.inNet);
		AssertAtCannon();
		Game.Do("level menu");
		Game.Do("multi level1");
		ShootIntoNet();
		Game.Do("right");
		Vector3 ghostAt = Game.ghost.transform.position;
		Game.Do("aim " + ghostAt.x + " " + ghostAt.y);
		Game.Do("fire");
		Assert.Equal(1, Game_Manager_Script.player1Score);
		Assert.Equal(2, Game_Manager_Script.player2Score);
	}

	/// <summary>
	/// The score stored on the server should carry the logged-in name and timeSinceLog as text;
	/// Last is used because scores persist across tests.
	/// </summary>
	[Fact]
	public void SubmitHighScore()
	{
		Game.Do("register cy pw");
		Game.Do("login cy pw");
		Game.Do("level level4");
		ShootIntoNet();
		Game.Do("send");
		Assert.Equal(("cy", 51, Game.manager.timeSinceLog.ToString()), ScoresServer.scores.Last());
	}

	/// <summary>
	/// Seeds the server's list directly; the leaderboard scene should show it through
	/// highscores.php.
	/// </summary>
	[Fact]
	public void Leaderboard()
	{
		ScoresServer.scores.Add(("dee", 44, "9"));
		Game.Do("level leaderboard");
		Assert.Contains("dee 44", Game.leaderboard.text);
	}
}
