/*
 * Moves this object in an endless linear loop through named pivot objects using iTween. Start
 * splits the comma-separated path, looks up each name with GameObject.Find, appends the first
 * position again to close the loop, snaps the object there, and starts MoveTo.
 */
using UnityEngine;

public class PlatformMotion1 : MonoBehaviour {

	// Path
	public string path = string.Empty;
	private string[] pivot_ids;
	private Vector3[] positions;

	public float timeExplode = 3.0f;
	
	public float time = 1.0f;
	
	public bool oriented = true;
	
	void Start () 
	{
		if (path != null && path.Length > 0)
		{
			// Names are not trimmed: "A, B" searches for " B".
			pivot_ids = path.Split(new char[] { ',' } );
			
			positions = new Vector3[pivot_ids.Length + 1];
			for (int i=0; i < pivot_ids.Length; ++i) 
				positions[i] = GameObject.Find(pivot_ids[i]).transform.position;
			
			if (positions.Length >= 2)	
			{
				// For "A,B", positions becomes [A, B, A], so each pass ends where it began.
				positions[pivot_ids.Length] = positions[0];
				gameObject.transform.position = positions[0];	
			}
			
			iTween.MoveTo(gameObject, iTween.Hash("path", positions, "time", time, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop, "orienttopath", oriented));
		}
	}
	
	void Update () 
	{
	}
}
