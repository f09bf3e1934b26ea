/*
 * Adds no behavior: both Unity callbacks here have empty bodies.
 */
using UnityEngine;

public class PathConfig : MonoBehaviour {

	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
