/*
 * Loads a level by scene name from a menu button. It first records the level's zero-based index in
 * the manager and clears the match state.
 */
using UnityEngine;

public class LoadOnClick : MonoBehaviour {

	public void LoadScene(string level)
	{
		// flag is 1 only for the six level names; for example, "level3" gives currentLevel 2. Any
		// other scene name loads without showing the PVP label.
		int flag = 0;
		switch (level)
		{
			case "level1":
				Game_Manager_Script.Instance.currentLevel = 0;
				flag = 1;
			break;
			case "level2":
				Game_Manager_Script.Instance.currentLevel = 1;
				flag = 1;
			break;
			case "level3":
				Game_Manager_Script.Instance.currentLevel = 2;
				flag = 1;
			break;
			case "level4":
				Game_Manager_Script.Instance.currentLevel = 3;
				flag = 1;
			break;
			case "level5":
				Game_Manager_Script.Instance.currentLevel = 4;
				flag = 1;
			break;
			case "level6":
				Game_Manager_Script.Instance.currentLevel = 5;
				flag = 1;
			break;
			default:
				flag = 0;
			break;
		}
		Game_Manager_Script.Instance.nextMenu ();
		if(Game_Manager_Script.gameType == (int)Game_Manager_Script.GAME_TYPE.PVP && flag == 1)
		{
			Game_Manager_Script.Instance.player1Text.enabled = true;
		}
        Application.LoadLevel (level);
    }
}
