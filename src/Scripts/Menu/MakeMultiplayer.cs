/*
 * Menu handlers that set the game type before loading a scene. Only the multiplayer path clears
 * match state and shows the first player's label.
 */
using UnityEngine;

public class MakeMultiplayer : MonoBehaviour {

	public void LoadSceneMulti(string level)
	{
		Game_Manager_Script.Instance.nextMenu();
		Game_Manager_Script.gameType = (int)Game_Manager_Script.GAME_TYPE.PVP;
		Game_Manager_Script.Instance.player1Text.enabled = true;
		Application.LoadLevel(level);
	}

	public void LoadSceneSingle(string level)
	{
		Game_Manager_Script.gameType = (int)Game_Manager_Script.GAME_TYPE.PVE;
		Application.LoadLevel(level);
	}
}
