/*
 * Declares a nested enum of five Android and iOS free or paid variants.
 */
using UnityEngine;

public class Targets : MonoBehaviour 
{
	void Start () 
	{
	}

	void Update () 
	{
	}
	
	public enum version
	{
		Android_free,
		Android_free_10,
		Android_paid,
		iOS_free,
		iOS_paid
	};
}
