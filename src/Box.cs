using UnityEngine;

// Box that destroys the robots it hits and is removed when it collides with the universe

public class Box : MonoBehaviour {
	
	public GameObject robotExplosion;
	public AudioClip s_robot_explosion;

	void Start () 
	{
	}

	void Update () 
	{
	}

	void OnCollisionEnter(Collision col) 
	{
		// Matched by name prefix, so any object whose name starts with Robot is destroyed.
		if (col.gameObject.name.StartsWith("Robot"))
		{
			GameObject.Find("GameCoreObject").audio.PlayOneShot(s_robot_explosion);
			
			GameCore.notify_robot_destroyed(col.gameObject.name);		
			Instantiate(robotExplosion, col.gameObject.transform.position, col.gameObject.transform.rotation);
			Destroy(col.gameObject);
		}
		else if (col.gameObject.name.StartsWith("Universe"))
		{
			// Only the box is removed on hitting Universe.
			Destroy(gameObject);
		}
	}
}
