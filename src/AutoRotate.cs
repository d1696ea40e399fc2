using UnityEngine;

public class AutoRotate : MonoBehaviour {



	public Transform target;
	public float rotateSpeed = 15f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Turns rotateSpeed degrees per second around the world up axis through target. target
		// must be assigned.
		transform.RotateAround (target.position, Vector3.up, Time.deltaTime * rotateSpeed);
	
	}
}
