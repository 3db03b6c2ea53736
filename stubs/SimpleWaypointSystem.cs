// Stand-in for the Simple Waypoint System asset: paths registered by their object's name, and
// hoMove, which moves its object from waypoint to waypoint at its speed (units per second).
using System.Collections.Generic;
using UnityEngine;

public class PathManager : MonoBehaviour
{
	public Transform[] waypoints;
}

public class WaypointManager
{
	public static Dictionary<string, PathManager> Paths = new Dictionary<string, PathManager> ();

	// Registers the path's children as its waypoints, under its name; the same path again replaces it.
	public static void AddPath (GameObject path)
	{
		PathManager manager = path.GetComponent<PathManager> () ?? path.AddComponent<PathManager> ();
		manager.waypoints = new Transform[path.transform.childCount];
		for (int i = 0; i < manager.waypoints.Length; i++)
			manager.waypoints [i] = path.transform.GetChild (i);
		Paths [path.name] = manager;
	}
}

public class hoMove : MonoBehaviour
{
	public PathManager pathContainer;
	public float speed = 5;
	public int currentPoint;
	public bool moving;

	public virtual void SetPath (PathManager path)
	{
		pathContainer = path;
		StartMove ();
	}

	// From the path's first waypoint.
	public virtual void StartMove ()
	{
		currentPoint = 0;
		transform.position = pathContainer.waypoints [0].position;
		moving = true;
	}

	public virtual void ChangeSpeed (float value)
	{
		speed = value;
	}

	public virtual void Pause ()
	{
		moving = false;
	}

	public virtual void Resume ()
	{
		moving = true;
	}

	public virtual void Update ()
	{
		float step = speed * Time.deltaTime;
		while (moving && step > 0 && currentPoint < pathContainer.waypoints.Length - 1) {
			Vector3 target = pathContainer.waypoints [currentPoint + 1].position;
			Vector3 way = target - transform.position;
			transform.LookAt (target);
			if (way.magnitude > step) {
				transform.position = transform.position + way / way.magnitude * step;
				step = 0;
			} else {
				transform.position = target;
				step -= way.magnitude;
				currentPoint++;
			}
		}
	}
}
