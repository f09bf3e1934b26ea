// Stand-in for the iTween plug-in: MoveTo moves an object along the straight segments of its path
// at even speed over the given seconds of scaled time, looping back to the start if asked and
// facing its way with orienttopath. Only the calls the game's scripts make.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	public enum LoopType
	{
		none,
		loop
	}

	private Vector3[] path;
	private float time;
	private bool loop;
	private bool orient;
	private float elapsed;

	/// <summary>
	/// Pairs of name and value into a table.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Takes path, time, looptype and orienttopath; a new move replaces the object's running one.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = (iTween)target.GetComponent(typeof(iTween));
		if (tween == null)
		{
			tween = target.AddComponent<iTween>();
		}
		tween.path = (Vector3[])args["path"];
		tween.time = (float)args["time"];
		tween.loop = args.ContainsKey("looptype") && (LoopType)args["looptype"] == LoopType.loop;
		tween.orient = args.ContainsKey("orienttopath") && (bool)args["orienttopath"];
		tween.elapsed = 0f;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("path", new Vector3[] { target.transform.position, position }, "time", time));
	}

	void Update()
	{
		if (path == null)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float part = elapsed / time;
		if (loop)
		{
			part -= MathF.Floor(part);
		}
		else if (part >= 1f)
		{
			part = 1f;
		}

		float length = 0f;
		for (int i = 1; i < path.Length; i++)
		{
			length += Vector3.Distance(path[i - 1], path[i]);
		}
		float left = part * length;
		int segment = 1;
		float span = Vector3.Distance(path[0], path[1]);
		while (segment < path.Length - 1 && left > span)
		{
			left -= span;
			segment++;
			span = Vector3.Distance(path[segment - 1], path[segment]);
		}
		Vector3 way = path[segment] - path[segment - 1];
		transform.position = span > 0f ? path[segment - 1] + way * (Math.Min(left, span) / span) : path[segment];
		if (orient && span > 0f)
		{
			transform.LookAt(transform.position + way);
		}

		if (!loop && part >= 1f)
		{
			path = null;
		}
	}
}
