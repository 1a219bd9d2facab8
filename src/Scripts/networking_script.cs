/*
 * Talks to a remote score service through coroutines started by the public run methods. Each one
 * posts a WWWForm and yields until the request finishes. Login reads the Username and Password
 * fields. On success it stores the name, sets the static logged flag that drives the manager's
 * session timer, and swaps the login canvas for the name label. Score submission sums the six
 * per-level entries, and submission and registration only log the reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class networking_script : MonoBehaviour {
    

    public static bool logged;
    string highscoreURL = "http://www.scores.example/projects/highscores.php";
    string inputHighscoreURL = "http://www.scores.example/projects/inputHighscores.php";
    string loginURL = "https://www.scores.example/projects/login.php";
    string registrationURL = "https://www.scores.example/projects/registration.php";


    // Use this for initialization
    void Start () {

        // Cleared on every Start, so the manager's session timer pauses until the next successful
        // login.
        logged = false;

    }

    // Update is called once per frame
    void Update () {
	
	}

    public bool getLogged()
    {
        return logged;
    }

    public void runGetHighScores()
    {
        StartCoroutine(getHighScores());
    }

    IEnumerator getHighScores()
    {
        WWWForm form = new WWWForm();
        form.AddField("fake", 0);

        // Passing a form makes WWW send a POST. The reply text goes unchanged into the
        // LeaderboardScores label.
        WWW download = new WWW(highscoreURL, form);

        yield return download;

        if (download.error == null)
        {
            Debug.Log("www OK!");
            Debug.Log(download.text);

            GameObject.Find("LeaderboardScores").GetComponent<Text>().text = download.text;

        }
        else
        {
            Debug.Log("www Error " + download.error);
        }

    }

    public void runSendHighScore()
    {
        StartCoroutine(sendHighScore());
    }

    IEnumerator sendHighScore()
    {
        WWWForm form = new WWWForm();
        
        string playerName = Game_Manager_Script.Instance.userName;

        // The session length is the seconds counted since login, sent as text.
        string playerTime = Game_Manager_Script.Instance.timeSinceLog.ToString();

        int playerScore = 0;

        // Unplayed or zero entries count as 10. For example, the scores {3,-1,5,-1,-1,-1} sum to
        // 3+10+5+10+10+10 = 48.
        for(int i = 0; i < 6; ++i)
        {
			int tempScore = Game_Manager_Script.Instance.arrayOfInts[i];
			if(tempScore <= 0)
			{
				tempScore = 10;
			}
            playerScore += tempScore;
        }

        form.AddField("player_name", playerName);
        form.AddField("player_score", playerScore);
        form.AddField("session_length", playerTime);

        WWW download = new WWW(inputHighscoreURL, form);

        yield return download;

        if (download.error == null)
        {
            Debug.Log("www OK!");
            Debug.Log(download.text);
        }
        else
        {
            Debug.Log("www Error " + download.error);
        }
    }

    public void runUserLogin()
    {
        StartCoroutine(userLogin());
    }

    public void runUserRegistratoin()
    {
        StartCoroutine(userRegistration());
    }

    IEnumerator userLogin()
    {
        WWWForm form = new WWWForm();

        // Both fields are looked up by GameObject name when the request runs. The scene must
        // therefore contain objects named Username and Password that have InputField components.
        string username = GameObject.Find("Username").GetComponent<InputField>().text;
        string password = GameObject.Find("Password").GetComponent<InputField>().text;

        form.AddField("username", username);
        form.AddField("password", password);

        WWW download = new WWW(loginURL, form);

        yield return download;

        // Login counts as successful whenever the request returns without error. The response text
        // is logged but not checked.
        if (download.error == null)
        {
            Debug.Log("www OK!");
            Debug.Log(download.text);
            Game_Manager_Script.Instance.userName = username;
            logged = true;
            Game_Manager_Script.Instance.login.enabled = false;
            Game_Manager_Script.Instance.usernametext.enabled = true;

            Game_Manager_Script.Instance.usernametext.text = username;
        }
        else
        {
            Debug.Log("www Error " + download.error);
        }
    }

    IEnumerator userRegistration()
    {
        WWWForm form = new WWWForm();

        string username = GameObject.Find("Username").GetComponent<InputField>().text;
        string password = GameObject.Find("Password").GetComponent<InputField>().text;

        form.AddField("username", username);
        form.AddField("password", password);

        WWW download = new WWW(registrationURL, form);

        yield return download;

        if (download.error == null)
        {
            Debug.Log("www OK!");
            Debug.Log(download.text);
            
        }
        else
        {
            Debug.Log("www Error " + download.error);
        }
    }
}
