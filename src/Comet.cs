using UnityEngine;

// Script for comets orbiting around a pivot object

public class Comet : MonoBehaviour {
	
	public GameObject pivot;
	public float speed;

	void Start () 
	{
	}

	void Update () 
	{
		// Degrees per second about world up; speed 30 completes an orbit in 12 s.
		transform.RotateAround(pivot.transform.position, Vector3.up, speed * Time.deltaTime); 
	}
}
