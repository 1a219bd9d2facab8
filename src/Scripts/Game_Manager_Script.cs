/*
 * Holds match state in static fields that the cannon, net and ball scripts set as requests. Update
 * handles at most one request per frame, in this order: full reset, next player, shot reset, then
 * the winning-score display. Instance points at the latest manager to run Awake, so menu scripts
 * can reach its UI fields. The manager also adds up the time since login.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game_Manager_Script : MonoBehaviour {

	public enum GAME_TYPE
	{
		PVE,
		PVP,
		PVAI
	};

	public static Game_Manager_Script Instance = null;

	public Text player1Text, player2Text, player1WinningScoreText, player2WinningScoreText;
    public Text usernametext;
    public Canvas login;
    public float timeSinceLog;
	public int currentLevel;
    public string userName;

	public static int player1Score, player2Score, gameType;

	public static bool inNet, isPlayer1Turn;

	public int[] arrayOfInts;

	public static bool ghostHasShot;

	public static bool reset;

	public static bool nextPlayer;

	public static bool isResetShot;

	public static bool displayWinningScore;

	bool displayedWinningScore;

	void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		// One slot per level, indexed by currentLevel (0–5). -1 means no score has been recorded
		// yet, and the leaderboard sum counts any value at or below zero as 10.
		arrayOfInts = new int[6] {-1,-1,-1,-1, -1, -1};
        timeSinceLog = 0;
        login.enabled = true;
        usernametext.enabled = false;
		gameType = (int)GAME_TYPE.PVE;
		player1Score = 0;
		player2Score = 0;
		isPlayer1Turn = true;
		inNet = false;
		reset = false;
		nextPlayer = false;
		isResetShot = false;
		displayWinningScore = false;
		displayedWinningScore = false;
		if(gameType == (int)GAME_TYPE.PVE)
		{
			player1Text.enabled = false;
			player2Text.enabled = false;
		}
		else	// PVP
		{
			player1Text.enabled = true;
			player2Text.enabled = false;
		}
		player1WinningScoreText.enabled = false;
		player2WinningScoreText.enabled = false;
		ghostHasShot = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(reset)
		{
			resetGame ();
		}
		else if(nextPlayer)
		{
			toNextPlayer ();
		}
		else if(isResetShot)
		{
			resetShot ();
		}
		else if(displayWinningScore && !displayedWinningScore)
		{
			// displayedWinningScore makes sure the text is written and shown only once per display
			// request. nextMenu clears both flags.
			player1WinningScoreText.text = "Player1: " + player1Score;
			player2WinningScoreText.text = "Player2: " + player2Score;
			player1WinningScoreText.enabled = true;
			player2WinningScoreText.enabled = true;
			displayedWinningScore = true;
		}
        if (networking_script.logged)
        {
            timeSinceLog += Time.deltaTime;
        }
	}

	/// <summary>
	/// Clears the scores and every pending request, and hides all score labels. gameType is kept,
	/// so callers must re-enable player1Text themselves for PVP.
	/// </summary>
	public void nextMenu()
	{
		player1Score = 0;
		player2Score = 0;
		isPlayer1Turn = true;
		inNet = false;
		reset = false;
		nextPlayer = false;
		isResetShot = false;
		displayWinningScore = false;
		displayedWinningScore = false;
		player1Text.enabled = false;
		player2Text.enabled = false;
		player1WinningScoreText.enabled = false;
		player2WinningScoreText.enabled = false;
		ghostHasShot = false;
	}

	public void activatePlayer1()
	{
		player1Text.enabled = true;
	}

	void resetShot()
	{
		Ball_Script.ResetBall ();
		isResetShot = false;
	}

	void resetGame()
	{
		nextMenu ();
		// In PVP, shows the first player's label again after nextMenu hid it.
		player1Text.enabled = (gameType == (int)GAME_TYPE.PVP);
		Ball_Script.ResetBall ();
	}

	void toNextPlayer ()
	{
		isPlayer1Turn = false;
		inNet = false;
		player1Text.enabled = false;
		player2Text.enabled = true;
		nextPlayer = false;
		Ball_Script.ResetBall ();
	}
}
