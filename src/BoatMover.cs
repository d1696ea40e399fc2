/*
 * Moves the boat around the waypoint array in a loop, keeping it at its own height: it heads for
 * one target until close, then switches to the next and wraps to the first after the last.
 */
using UnityEngine;

public class BoatMover : MonoBehaviour {



	public float boatSpeed;
	public Transform[] WayPoints;
	public int targetWaypoint;
	private Vector3 targetPos;

	void Start () {
		targetPos = alignTarget(WayPoints[targetWaypoint].position);
	}
	
	// Update is called once per frame
	void Update () {

		// V3E compares squared distance, so 0.5 means within about 0.71 units; on the arrival
		// frame the boat does not move and picks the next waypoint.
		if (!V3E (transform.position, targetPos, 0.5f)) {
			transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime*boatSpeed); 
		}else targetPos = alignTarget (NextWayPoint ());

		transform.LookAt (targetPos);
	    
	}
	private Vector3 NextWayPoint(){
		targetWaypoint++;
		// With three waypoints, index 2 becomes 3, exceeds 2, and wraps to 0.
		if (targetWaypoint > WayPoints.Length - 1)
			targetWaypoint = 0;
		return WayPoints [targetWaypoint].position;
	}

	private bool V3E(Vector3 a, Vector3 b, float p){
		return (Vector3.SqrMagnitude (a - b) < p);
	}

	/// <summary>
	/// Keeping the boat's current height stops MoveTowards and LookAt from tilting it.
	/// </summary>
	private Vector3 alignTarget(Vector3 a){
		Vector3 b = a;
		b.y = transform.position.y;
		return b;
	}
}
