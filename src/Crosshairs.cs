/*
 * When an object whose name starts with Shoot hits this one, removes the direct children
 * Crosshair01 and Crosshair02 if either still exists.
 */
using UnityEngine;

public class Crosshairs : MonoBehaviour {

	void Start () 
	{
	}

	void Update () 
	{
	}
	
	void OnCollisionEnter(Collision col) 
	{
		if (col.gameObject.name.StartsWith("Shoot")) 
		{
			// Destroy first crosshair
			Transform ch01 = transform.Find("Crosshair01");
			if (null != ch01) 
				Destroy(ch01.gameObject);				
			
			// Destroy second
			Transform ch02 = transform.Find("Crosshair02");
			if (null != ch02) 
				Destroy(ch02.gameObject);				
		}
	}
}
