// Stand-in for iTween, the tweening asset, for the members the scripts call: points on a smooth
// curve through waypoints (Catmull-Rom) and its length. No iTween tween is ever started here, and
// drawing a path is the editor's, so Stop and DrawPath do nothing.
using UnityEngine;

public class iTween
{
	// The waypoints with one more point before the first and after the last, so the curve runs through them all.
	static Vector3[] Controls (Transform[] path)
	{
		var points = new Vector3[path.Length + 2];
		for (int i = 0; i < path.Length; i++)
			points [i + 1] = path [i].position;
		points [0] = points [1] + (points [1] - points [2]);
		points [path.Length + 1] = points [path.Length] + (points [path.Length] - points [path.Length - 1]);
		return points;
	}

	static Vector3 Interpolate (Vector3[] points, float t)
	{
		int sections = points.Length - 3;
		int current = System.Math.Min ((int)System.Math.Floor (t * sections), sections - 1);
		float u = t * sections - current;
		Vector3 a = points [current], b = points [current + 1], c = points [current + 2], d = points [current + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	public static Vector3 PointOnPath (Transform[] path, float percent)
	{
		return Interpolate (Controls (path), percent);
	}

	public static float PathLength (Transform[] path)
	{
		Vector3[] points = Controls (path);
		float length = 0;
		Vector3 previous = Interpolate (points, 0);
		int steps = path.Length * 20;
		for (int i = 1; i <= steps; i++) {
			Vector3 next = Interpolate (points, (float)i / steps);
			length += Vector3.Distance (previous, next);
			previous = next;
		}
		return length;
	}

	public static void Stop (GameObject target)
	{
	}

	public static void DrawPath (Transform[] path, Color color)
	{
	}
}
