using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class RoadChoiceTests
{
	[Fact]
	public void RoadsOrderPicksFromTheDifficultyList ()
	{
		PathManagerMy pm = Scene.Build (4, false, -1);
		pm.RoadsOrder ();
		Assert.Equal (new[] { 23, 24, 27, 30, 31, 32, 20, 25, 26, 33, 36, 34, 35 }, pm.RoadsIndexArrayBuiltin);
		Assert.Contains (pm.RoadIndex, pm.RoadsIndexArrayBuiltin);
	}
}
