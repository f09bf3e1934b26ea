/*
 * Snaps this object to its target's position each frame; the target defaults to Main Camera.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {

	public Transform target;
	
	void Start () {
		if (!target) {
			target = GameObject.Find("Main Camera").transform;
		}
	}
	
	void Update () {
		transform.position = target.transform.position;
	}
}
