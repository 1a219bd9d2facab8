/*
 * Moves the bowling ball. Each frame it launches the ball when the cannon flag is set, snaps the
 * ball back to a start spot after a reset request, and holds it still while the ghost is shooting.
 * FireCannon and ResetBall are static so other scripts can call them. They act through the one
 * shared Rigidbody2D cached in Start, switching isKinematic to turn physics on and off.
 */
using UnityEngine;

public class Ball_Script : MonoBehaviour {
	public float thrust;

	static bool reset;

	public static bool inMotion;

	static Rigidbody2D rb = null;
	// Use this for initialization
	void Start () 
	{
		rb = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Cannon_Script.fireCannon)
		{
			FireCannon (Cannon_Script.forwardVec, thrust);
		}

		if(reset)
		{
			// The move happens here, not in ResetBall, because that static method has no
			// transform. The reset flag carries the request over to this frame.
			transform.position = new Vector3 (-15.85f, 2.52f, 0f);
			reset = false;
		}
		if(Ghost_Script.currentState == (int)Ghost_Script.GHOST_STATES.SHOOT)
		{
			DisableRagdoll ();
		}
	}

	public static void FireCannon(Vector2 dir, float vel)
	{
		EnableRagdoll ();
		rb.velocity = Vector2.zero;
		rb.AddForce (dir * vel);
		Cannon_Script.fireCannon = false;
		Cannon_Script.ballHasFired = true;
		inMotion = true;
	}
		
	static void EnableRagdoll ()
	{
		rb.isKinematic = false;
	}

	static void DisableRagdoll ()
	{
		rb.isKinematic = true;
	}

	public static void ResetBall ()
	{
		Game_Manager_Script.ghostHasShot = false;
		Cannon_Script.ballHasFired = false;
		Ghost_Script.needToReset = false;
		Ghost_Script.currentState = (int)Ghost_Script.GHOST_STATES.PATROL;
		reset = true;
		DisableRagdoll ();
		inMotion = false;
	}
}
