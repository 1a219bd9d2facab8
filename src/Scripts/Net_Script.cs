/*
 * Handles the goal net. Anything entering its trigger is pushed downward, and what happens next
 * depends on whether the ghost fired the ball last. A player's ball shows the winning text, marks
 * the ball as in the net and stores player1Score for the current level. A ball the ghost fired
 * adds a stroke to the current player and resets the ball.
 */
using UnityEngine;
using UnityEngine.UI;

public class Net_Script: MonoBehaviour 
{
	public float thrust;

	public Text winningText;

	// Use this for initialization
	void Start () 
	{
		winningText.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Game_Manager_Script.reset == true || Game_Manager_Script.nextPlayer == true || Game_Manager_Script.displayWinningScore == true)
		{
			if(winningText.enabled == true)
			{
				winningText.enabled = false;
			}
		}
	}
	void OnTriggerEnter2D( Collider2D other )
	{
		other.attachedRigidbody.AddForce (new Vector3(0f, -1f, 0f) * thrust);
		if(Game_Manager_Script.ghostHasShot == false)
		{
			winningText.enabled = true;
			Game_Manager_Script.inNet = true;
			Game_Manager_Script.Instance.arrayOfInts[Game_Manager_Script.Instance.currentLevel] = Game_Manager_Script.player1Score;
		}
		else
		{
			if(Game_Manager_Script.isPlayer1Turn)
			{
				Game_Manager_Script.player1Score++;
			}
			else
			{
				Game_Manager_Script.player2Score++;
			}
			Game_Manager_Script.ghostHasShot = false;
			Ball_Script.ResetBall ();
		}
	}
}
