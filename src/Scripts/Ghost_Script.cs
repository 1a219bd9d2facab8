using UnityEngine;

/// <summary>
/// Patrols a path, intercepts a fired ball, and after being hit shoots the ball back along the
/// direction that reaches the net in the fewest bounces.
/// </summary>
public class Ghost_Script : MonoBehaviour {

	public enum GHOST_STATES
	{
		PATROL,
		INTERCEPT,
		SHOOT,
		RETURN
	};

	// Start Locations. Determines which level, the path, to go on
	// 4 ways paths. Each contains attributes for shooting
	public GameObject[] Path;

	public GameObject BowlingBall;

	public GameObject InterceptObject;

	public static int currentState;

	int currentEndWaypoint;

	Vector3 ballStartPos = new Vector3(-16.85f, 2.52f, 0f);  // FOR ALL OTHER GRIDS. USE THIS

	Vector2 shootingDir;

	int numShotsToTake, currentShotsToTake;

	float pauseTimer, shotTimer;

	Collider2D coll;

	bool justShot;

	public static bool needToReset;


	// For tangent calculation
	private Vector3 dist_Vec, dir_Vec, nearestWayPointPos;
	
	// The length of the ray
	float length;
	//----------------------//

	Vector3 originPosition;

	Vector3 previousBallPos;

	Vector2 endingPoint;

	// Use this for initialization
	void Start () 
	{
		currentState = (int)GHOST_STATES.PATROL;
		// Path[0] is only the start point. Patrol cycles waypoints 1 to Length-1 and never returns
		// to 0, so Path needs at least two entries.
		currentEndWaypoint = 1;
		transform.position = Path[0].transform.position;
		numShotsToTake = -1;
		currentShotsToTake = -1;
		pauseTimer = 0f;
		shotTimer = 0f;
		coll = GetComponent<Collider2D>();
		justShot = false;
		previousBallPos = ballStartPos;
		InterceptObject.transform.position = previousBallPos;
		needToReset = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Make sure that a ghost doesn't reactivate when exiting the collider where the ball passed through
		// basically just disable his colllider if we recently shot him with a ball. Ghost should not die immediately after shooting it
		if(justShot && shotTimer < 1f)
		{
			coll.enabled = false;
			shotTimer += Time.deltaTime;
		}
		else
		{
			coll.enabled = true;
			shotTimer = 0f;
			justShot = false;
		}
		// Patrol along the set path
		if(currentState == (int)GHOST_STATES.PATROL)
		{
			// needToReset makes one fired ball trigger interception only once. ResetBall clears
			// it.
			if(Cannon_Script.ballHasFired && !needToReset)
			{
				currentState = (int)GHOST_STATES.INTERCEPT;
				needToReset = true;
			}
			Patrol ();
		}
		// Intercept the trajectory of the ball before it reaches the next bounce killing it
		else if(currentState == (int)GHOST_STATES.INTERCEPT)
		{
			// The ball's direction is its position change since the position stored on the last
			// intercept frame, or since Start.
			endingPoint = getInterceptionPoint (transform.position, BowlingBall.transform.position, BowlingBall.transform.position - previousBallPos);
			previousBallPos = BowlingBall.transform.position;
			InterceptObject.transform.position = endingPoint;
			// Intercept speed is 6 units per second, three times the patrol speed.
			transform.position = Vector2.MoveTowards(transform.position, endingPoint, 6f * Time.deltaTime); 
		}
		// Sit still and shoot the bowling ball back at the end of the level
		else if(currentState == (int)GHOST_STATES.SHOOT)
		{
			if(pauseTimer < 1f)   // pause so the bowling ball isnt too close to the ghost again
			{
				pauseTimer += Time.deltaTime;
			}
			else
			{
				Shoot ();
				pauseTimer = 0;
			}
		}
		// Return back to his patrol state only if he was intercepting the ball. 
		// If the ghost shoots the ball, he will just stay still and wait for the player to shoot again. 
		// This is simply a failsave so ghost doesn't freeze when the ball hits his coll but is on the path to the monster net
		// ^^^ Shouldn't happen since stuff is linked together but will leave it incase of error
		else if(currentState == (int)GHOST_STATES.RETURN)
		{
			currentState = (int)GHOST_STATES.PATROL;
		}
	}

	// Naive Patrol system that goes along when the TargetPatrol transform is at one of the designated points that will be predefined in the array
	// These points will be milestones for which direction we force the enemy unit to go
	void Patrol()
	{
		// Walk 
		Vector2 waypoint = new Vector2 (Path[currentEndWaypoint].transform.position.x, Path[currentEndWaypoint].transform.position.y);
		transform.position = Vector2.MoveTowards (transform.position, waypoint, 2f * Time.deltaTime);

		// Exact equality works because MoveTowards returns the target itself once it is within one
		// step.
		if(new Vector2 (transform.position.x, transform.position.y) == waypoint)	// If we are at one of the milestone waypoints, increment which one we need to go to next
		{
			if(currentEndWaypoint < Path.Length - 1)
			{
				currentEndWaypoint++;
			}
			else
			{
				currentEndWaypoint = 1;
			}
		}
	}

	// Predictive Path. Check where the ball is going. Where it should be on its path in the future
	Vector3 getInterceptionPoint (Vector3 ghostPos, Vector3 ballPos, Vector3 ballDir)
	{
		RaycastHit2D hit;
		hit = Physics2D.Raycast(ballPos, ballDir.normalized);
		if(hit.collider != null)
		{
			Vector3 collisionPoint = hit.point;
			// Projects the ghost onto the segment from the ball to its first raycast hit. Ball
			// (0,0), hit (10,0), ghost (4,3): vp=40, |d|²=100, dv=0.4, point (4,0).
			Vector3 d = collisionPoint - ballPos;
			Vector3 v = ghostPos - ballPos;

			float vp = Vector3.Dot(v,d);

			// This also avoids dividing by zero when the hit lies at the ball's own position.
			if(vp == 0f)
			{
				return ghostPos;
			}

			float dv = vp / d.sqrMagnitude;

			if(dv > 1f)		// Bowling ball is moving away
			{
				dv = 1f;
			}
			else if(dv < 0f)	// Bowling ball is moving forwards towards me
			{
				dv = 0f;
			}

			return ballPos * (1f - dv) + collisionPoint * dv;
		}

		return ghostPos;
	}

	void Shoot()
	{
		// Sweeps directions on the diamond |x|+|y|=1 in 0.001 steps, upper half first, then lower
		// half. Each step casts both signs of x, so one shot fires about 4000 ray chains.
		float x = 0;
		float y = 1f;
		while (x <= 1.0f)
		{
			ReflectRay (0, new Vector2(x,y), transform.position);
			ReflectRay (0, new Vector2(-x,y), transform.position);
			x += 0.001f;
			y -= 0.001f;
		}
		x = 0f;
		y = -1f;
		while (x >= -1.0f)
		{
			ReflectRay (0, new Vector2(x,y), transform.position);
			ReflectRay (0, new Vector2(-x,y), transform.position);
			x -= 0.001f;
			y += 0.001f;
		}
		// shootingDir only changes when some ray reaches the net, so otherwise it keeps its
		// previous value.
		Ball_Script.FireCannon (shootingDir, 2000f);	// Fire at the given direction that focuses on the shortest amount of hits the ball will make possible
		currentState = (int)GHOST_STATES.RETURN;
		justShot = true;
		Game_Manager_Script.ghostHasShot = true;
		// Reset so the next Shoot starts a fresh search instead of comparing against this shot's
		// bounce count.
		numShotsToTake = -1;
		currentShotsToTake = -1;
	}

	void ReflectRay(int counter, Vector2 dir, Vector2 pos)	// Take the dot product of the two vectors, and fire at it again with the dot product of the vector of the edge and its normal
	{
		// Counter 0 to 4 allows at most five rays per chain, which is four bounces.
		if(counter >= 5)	// We are too deep. Ball cant reach it in time
		{
			return;
		}
		else
		{
			RaycastHit2D hit;
			hit = Physics2D.Raycast(pos, dir);
			if(hit.collider != null)
			{
				if(hit.collider.gameObject.name.Equals("Net"))
				{
					// currentShotsToTake carries the bounce count of a net hit back up the
					// recursion to the counter-0 call, which records it for the starting
					// direction.
					currentShotsToTake = counter;
					if(counter == 0)	// Reached net, even though it was the starting ID
					{
						if(numShotsToTake == -1)	// First time reaching
						{
							numShotsToTake = currentShotsToTake;
							shootingDir = dir;
						}
						else if(currentShotsToTake < numShotsToTake)	// Reached with fewer bounces than before
						{
							numShotsToTake = currentShotsToTake;
							shootingDir = dir;
						}
						currentShotsToTake = -1;
					}
					return;
				}
				float dot = Vector2.Dot(dir, hit.normal);
				// Reflection r = d - 2(d·n)n. Example: d=(1,-1), n=(0,1) gives dot=-1 and r=(1,1).
				Vector2 newDir = (dir - 2 * dot * hit.normal);
				// Starting 0.01 off the surface along the normal keeps the next ray from hitting
				// the same collider at its origin.
				ReflectRay (counter + 1, newDir, hit.point + hit.normal * 0.01f);
				// Strict < keeps the first direction found among directions with equal bounce
				// counts.
				if(counter == 0 && currentShotsToTake != -1)
				{
					if(numShotsToTake == -1)	// First time reaching
					{
						numShotsToTake = currentShotsToTake;
						shootingDir = dir;
					}
					else if(currentShotsToTake < numShotsToTake)	// Reached with fewer bounces than before
					{
						numShotsToTake = currentShotsToTake;
						shootingDir = dir;
					}
					currentShotsToTake = -1;
				}
			}
		}
	}

	// If the bowling ball collides with the actual ghost itself, then we need to send him back to his original position in the level
	void OnCollisionEnter2D (Collision2D other)
	{
		// The match is on the exact GameObject name "BowlingBall".
		if(other.gameObject.name.Equals("BowlingBall") && currentState != (int)GHOST_STATES.SHOOT)
		{
			currentState = (int)GHOST_STATES.SHOOT;
		}
	}
}
