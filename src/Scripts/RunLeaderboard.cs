using UnityEngine;

public class RunLeaderboard : MonoBehaviour {
    public networking_script script;

	// Use this for initialization
	void Start () {
        // High scores are requested once when the scene starts; Update does nothing.
        script.runGetHighScores();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
