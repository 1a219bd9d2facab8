using UnityEngine;
using UnityEngine.UI;

public class Cannon_Script : MonoBehaviour {
	/// <summary>
	/// Degrees per radian, 180 / pi.
	/// </summary>
	static float RadToDeg = 57.2958f;

	bool leftMousePressed;

	public static bool fireCannon = false;

	public static Vector2 forwardVec = Vector2.right;

	public static bool ballHasFired;

	public Text shotsFiredText;

	// Use this for initialization
	void Start () 
	{
		leftMousePressed = false;
		ballHasFired = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		GetInput();
		if (leftMousePressed)
		{
			// Aim is cannon to mouse in screen space; Acos gives 0 to 180 and a downward aim turns
			// it negative, so a mouse 3 right and 3 down gives -45.
			forwardVec = Input.mousePosition - Camera.main.WorldToScreenPoint (transform.position);
			forwardVec = forwardVec.normalized;
			float dot = Vector2.Dot (forwardVec, Vector2.right);
			float angle = Mathf.Acos(dot) * RadToDeg;
			if(forwardVec.y < 0)
			{
				angle *= -1f;
			}
			transform.rotation = Quaternion.Euler (0f,0f,angle);
		}
	}

	void GetInput ()
	{
		if(!Ball_Script.inMotion)  // Shouldn't be able to shoot if the ball is still in motion
		{
			// For editor ONLY //
			if(Input.GetMouseButtonDown(0))
			{
				leftMousePressed = true;
			}
			else if(Input.GetMouseButtonUp(0))
			{
				leftMousePressed = false;
				// Each release counts one shot for the player whose turn it is.
				fireCannon = true;
				if(Game_Manager_Script.isPlayer1Turn)
				{
					Game_Manager_Script.player1Score++;
					shotsFiredText.text = Game_Manager_Script.player1Score.ToString ();
				}
				else
				{
					Game_Manager_Script.player2Score++;
					shotsFiredText.text = Game_Manager_Script.player2Score.ToString ();
				}
			}
		}
		else
		{
			// For editor ONLY //
			if(Input.GetMouseButtonDown(1))
			{
				if(Game_Manager_Script.inNet && Game_Manager_Script.gameType == (int)Game_Manager_Script.GAME_TYPE.PVE)
				{
					Game_Manager_Script.reset = true;
					shotsFiredText.text = "0";
				}
				else if(Game_Manager_Script.inNet && Game_Manager_Script.gameType == (int)Game_Manager_Script.GAME_TYPE.PVP)
				{
					if(Game_Manager_Script.isPlayer1Turn)
					{
						Game_Manager_Script.nextPlayer = true;
						shotsFiredText.text = "0";
					}
					else
					{
						// In PVP the second player's first right click in the net shows the
						// winning scores, the next one resets.
						if(Game_Manager_Script.displayWinningScore == false)
						{
							Game_Manager_Script.displayWinningScore = true;
						}
						else // If second player is done displaying the score (2nd player will only be done via right click)
						{
							Game_Manager_Script.reset = true;
							shotsFiredText.text = "0";
						}
					}
				}
				else
				{
					Game_Manager_Script.isResetShot = true;
				}
			}
		}
	}
}
