using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Runs the example's scene a frame at a time, as Unity would.
static class Play
{
	/// <summary>
	/// One frame after building, so the scene has run its first frame before a test acts.
	/// </summary>
	public static PathManagerMy Start (int difficulty = 1, bool desert = false, int testRoad = -1)
	{
		PathManagerMy pm = Scene.Build (difficulty, desert, testRoad);
		Host.Frame (1f / 60);
		return pm;
	}

	public static void Seconds (float seconds)
	{
		// Frames run while their count is below seconds × 60, so a part frame counts as a whole
		// one.
		for (int i = 0; i < seconds * 60; i++)
			Host.Frame (1f / 60);
	}

	public static RoadInfo Road (PathManagerMy pm, int index)
	{
		return ((GameObject)pm.RoadsArray [index]).GetComponent<RoadInfo> ();
	}

	// The names of the pooled objects standing on a road.
	public static string[] Spawned (Component road)
	{
		// Only active children named "(Clone)", that is, instantiated copies, not the road's own
		// parts.
		return Enumerable.Range (0, road.transform.childCount).Select (road.transform.GetChild)
			.Where (t => t.gameObject.activeSelf && t.name.EndsWith ("(Clone)")).Select (t => t.name.Replace ("(Clone)", "")).ToArray ();
	}

	public static void Near (Vector3 expected, Vector3 actual)
	{
		Assert.True ((expected - actual).magnitude < 0.01f, expected + " != " + actual);
	}
}
