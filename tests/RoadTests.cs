/*
 * Tests PathManagerMy's choice of the next road index, the countdowns that insert river, downhill,
 * turn and split roads, and how roads are spawned, chained end to end, ridden past, unspawned,
 * split and tunnelled. The choice tests build a scene with Scene.Build and call RoadsOrder or
 * SelectRoadIndex directly, without letting time pass. The other tests start a run and advance it
 * with Play.Seconds. Counts sets all four countdowns at once, so a test can make one special road
 * due while keeping the others far off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Road choice, the road sequence, spawning, riding on, split roads, tunnels.
public class RoadTests
{
	/// <summary>
	/// RoadIndex is read right after the coroutine starts, so this relies on SelectRoadIndex
	/// choosing the index before its first yield.
	/// </summary>
	static int Next (PathManagerMy pm)
	{
		pm.StartCoroutine (pm.SelectRoadIndex ());
		return pm.RoadIndex;
	}

	/// <summary>
	/// A value of 1 (2 for turns) makes that road due on the next pick, while 50 keeps a road from
	/// firing during the test.
	/// </summary>
	static void Counts (PathManagerMy pm, int river, int downhill, int turn, int split)
	{
		pm.RiverPathCount = river;
		pm.DownHillPathCount = downhill;
		pm.TurnPathCount = turn;
		pm.SinglesSplitCount = split;
	}

	[Theory]
	[InlineData (1, new[] { 15, 16, 19, 21, 22, 28, 29 })]
	[InlineData (2, new[] { 23, 24, 27, 30, 31, 32, 34, 35 })]
	[InlineData (3, new[] { 23, 24, 27, 30, 31, 32, 20, 25, 26, 34, 35 })]
	[InlineData (4, new[] { 23, 24, 27, 30, 31, 32, 20, 25, 26, 33, 36, 34, 35 })]
	[InlineData (6, new[] { 15, 16, 19, 21, 22, 28, 29, 23, 24, 27, 30, 31, 32, 20, 25, 26, 33, 36, 34, 35, 17 })]
	public void RoadsOrderPicksFromTheDifficultyList (int difficulty, int[] roads)
	{
		PathManagerMy pm = Scene.Build (difficulty, false, -1);
		var picked = new System.Collections.Generic.HashSet<int> ();
		// Three hundred picks should reach every listed index at least once, and on every call the
		// built-in list must equal the expected list, order included.
		for (int i = 0; i < 300; i++) {
			pm.RoadsOrder ();
			Assert.Equal (roads, pm.RoadsIndexArrayBuiltin);
			Assert.Contains (pm.RoadIndex, roads);
			picked.Add (pm.RoadIndex);
		}
		Assert.Equal (roads.Length, picked.Count);
	}

	[Fact]
	public void DesertChangingTerrainAndTestRoadOverrideTheChoice ()
	{
		PathManagerMy pm = Scene.Build (6, true, -1);
		for (int i = 0; i < 30; i++) {
			pm.RoadsOrder ();
			// The desert at difficulty 6 picks only from roads 41 to 56, and outside the desert a
			// terrain change forces road 17.
			Assert.InRange (pm.RoadIndex, 41, 56);
		}
		pm.DesertLevel = false;
		pm.ChangingTerrain = true;
		pm.RoadsOrder ();
		Assert.Equal (17, pm.RoadIndex);
		// This build, given 44 as its last argument, returns road 44 even though every countdown
		// is due.
		pm = Scene.Build (1, false, 44);
		Counts (pm, 1, 1, 1, 1);
		Assert.Equal (44, Next (pm));
	}

	[Fact]
	public void SequenceCountsBringRiverDownhillTurnAndSplitRoads ()
	{
		PathManagerMy pm = Scene.Build (1, false, -1);
		Counts (pm, 1, 50, 50, 50);
		// A due river gives 33 or 36 and resets its countdown to 3 to 5. A due downhill gives 19
		// or 23 with a reset of 6 to 9. A turn count of 2 yields two turn roads and then a reset
		// of 4 to 6. A due split gives 34 or 35 with a reset of 5 to 9.
		Assert.Contains (Next (pm), new[] { 33, 36 });
		Assert.InRange (pm.RiverPathCount, 3, 5);
		Counts (pm, 50, 1, 50, 50);
		Assert.Contains (Next (pm), new[] { 19, 23 });
		Assert.InRange (pm.DownHillPathCount, 6, 9);
		Counts (pm, 50, 50, 2, 50);
		Assert.InRange (Next (pm), 28, 29);
		Assert.InRange (Next (pm), 25, 29);
		Assert.InRange (pm.TurnPathCount, 4, 6);
		Counts (pm, 50, 50, 50, 1);
		Assert.Contains (Next (pm), new[] { 34, 35 });
		Assert.InRange (pm.SinglesSplitCount, 5, 9);
	}

	[Fact]
	public void DesertSequenceEndsSplitSinglesWithRoad60 ()
	{
		PathManagerMy pm = Scene.Build (1, true, -1);
		Counts (pm, 1, 50, 50, 50);
		Assert.Equal (45, Next (pm));
		Counts (pm, 50, 1, 50, 50);
		Assert.Contains (Next (pm), new[] { 42, 44 });
		Counts (pm, 50, 50, 2, 50);
		Assert.InRange (Next (pm), 43, 50);
		Assert.Contains (Next (pm), new[] { 53, 54 });
		Counts (pm, 50, 50, 50, 1);
		// In the desert a due split gives 57 and zeroes the countdown, then at most two singles
		// (58 or 59) follow before 60 ends the run of singles. After that SplitSingle is cleared,
		// SplitSingleCount is -1 and the countdown is reset to 3 to 9.
		Assert.Equal (57, Next (pm));
		Assert.Equal (0, pm.SinglesSplitCount);
		int singles = 0;
		while (Next (pm) != 60) {
			Assert.InRange (pm.RoadIndex, 58, 59);
			singles++;
		}
		Assert.InRange (singles, 0, 2);
		Assert.False (pm.SplitSingle);
		Assert.Equal (-1, pm.SplitSingleCount);
		Assert.InRange (pm.SinglesSplitCount, 3, 9);
	}

	[Fact]
	public void RunStartsOnRoad19WithThreeRoadsEndToEnd ()
	{
		PathManagerMy pm = Play.Start ();
		Assert.Equal (3, pm.RoadsArray.length);
		Assert.Equal ("Road19(Clone)", ((GameObject)pm.RoadsArray [0]).name);
		for (int i = 1; i < 3; i++)
			Play.Near (Play.Road (pm, i - 1).EndPoint.position, Play.Road (pm, i).transform.position);
		Play.Near (Play.Road (pm, 2).EndPoint.position, pm.RoadEndPoint.position);
		// The player starts on path 02 of the first road.
		Assert.Same (pm.PathParent02, Play.Road (pm, 0).Path02);
		Assert.Equal (2, pm.PathNumber);
		Assert.StartsWith ("points02@", pm.PlayerHoMove.pathContainer.name);
		Assert.All (Enumerable.Range (0, 3), i => Assert.True (Play.Road (pm, i).Ground.activeSelf));
		Assert.False (pm.StartOfGame);
	}

	[Fact]
	public void CentralControllerReusesAnUnspawnedRoad ()
	{
		PathManagerMy pm = Play.Start (1, false, 30);
		RoadInfo road = Play.Road (pm, 2);
		CentralController cc = road.ccRoad;
		cc.UnspawnPrefab (road.gameObject);
		Assert.False (road.gameObject.activeSelf);
		// Object count is unchanged after the respawn, so the unspawned road is reused rather than
		// a new one created.
		int objects = Host.Objects.Count;
		pm.StartCoroutine (cc.SpawnPrefab (new Vector3 (5, 0, 5), Quaternion.Euler (0, 90, 0)));
		Assert.True (road.gameObject.activeSelf);
		Assert.Same (road.gameObject, pm.RoadsArray [3]);
		Play.Near (new Vector3 (5, 0, 5), road.transform.position);
		// The road is 60 long along its own z, so rotating it 90 degrees from (5,0,5) puts its end
		// at (65,0,5).
		Play.Near (new Vector3 (5, 0, 5) + Quaternion.Euler (0, 90, 0) * new Vector3 (0, 0, 60), road.EndPoint.position);
		Assert.Equal (objects, Host.Objects.Count);
	}

	[Fact]
	public void RidingOnReplacesTheRoadBehindAndUnspawnsIt ()
	{
		PathManagerMy pm = Play.Start ();
		RoadInfo first = Play.Road (pm, 0), second = Play.Road (pm, 1);
		// After 4.5 seconds the second road has moved to index 0 and three roads remain. After 1.5
		// seconds more, the first road is deactivated and pooled, with its path name, first
		// waypoint and spawned items reset.
		Play.Seconds (4.5f);
		Assert.Same (second, Play.Road (pm, 0));
		Assert.Equal (3, pm.RoadsArray.length);
		Assert.Same (Play.Road (pm, 0).Path02, pm.PathParent02);
		Play.Seconds (1.5f);
		Assert.False (first.gameObject.activeSelf);
		Assert.Contains (first.gameObject, first.ccRoad.UnspawnedRoads);
		Assert.Equal ("points02", first.Path02.name);
		Play.Near (first.DefultPathFirstWaypoint02, first.PathFirstWaypoint02.localPosition);
		Assert.Empty (Play.Spawned (first));
		Assert.False (pm.SentInfo);
	}

	[Fact]
	public void UnSpawnSparesARoadInUseAndWaitsOnGameOver ()
	{
		PathManagerMy pm = Play.Start ();
		RoadInfo road = Play.Road (pm, 2);
		// A road marked in use survives UnSpawn; after game over its collider goes off within a
		// second, but the road stays active for a few seconds longer.
		road.InUse ();
		road.UnSpawn ();
		Play.Seconds (1.5f);
		Assert.True (road.gameObject.activeSelf);
		road.NotInUse ();
		pm.GameOverTrue = true;
		road.UnSpawn ();
		Play.Seconds (1);
		Assert.False (road.Ground.GetComponent<Collider> ().enabled);
		Assert.True (road.gameObject.activeSelf);
		Play.Seconds (6);
		Assert.False (road.gameObject.activeSelf);
	}

	[Fact]
	public void UnSpawnQuitGivesTheRoadBack ()
	{
		PathManagerMy pm = Play.Start ();
		RoadInfo road = Play.Road (pm, 1);
		Play.Seconds (1);
		road.StartCoroutine (road.UnSpawnQuit ());
		// The collider is off as soon as UnSpawnQuit starts, before its first yield.
		Assert.False (road.TerrainGO.GetComponent<Collider> ().enabled);
		Play.Seconds (0.6f);
		Assert.Empty (Play.Spawned (road));
		Assert.Contains (road.gameObject, road.ccRoad.UnspawnedRoads);
	}

	[Fact]
	public void SplitRoadMovesTheNextRoadsToTheSplitEndAndBack ()
	{
		PathManagerMy pm = Play.Start ();
		RoadInfo first = Play.Road (pm, 0), next = Play.Road (pm, 1), last = Play.Road (pm, 2);
		// SplitRoad moves the next road to the split end, carries the last road along and marks
		// both in use; SplitRoadBack rejoins them at EndPoint.
		pm.SplitRoad ();
		Assert.True (pm.SplitRoadOn);
		Play.Near (first.SplitEndPoint.position, next.transform.position);
		Play.Near (next.EndPoint.position, last.transform.position);
		Assert.True (first.RoadInUse && next.RoadInUse);
		pm.SplitRoadBack ();
		Assert.False (pm.SplitRoadOn);
		Play.Near (first.EndPoint.position, next.transform.position);
		Play.Near (next.EndPoint.position, last.transform.position);
	}

	[Fact]
	public void SplitRoadSingleReplacesTheNextRoadsWithSingles ()
	{
		PathManagerMy pm = Play.Start ();
		RoadInfo next = Play.Road (pm, 1);
		// Roads 1 and 2 are replaced by roads 37 to 39, chained from the split end, and the old
		// next road is deactivated later.
		pm.StartCoroutine (pm.SplitRoadSingle ());
		Play.Seconds (0.1f);
		Assert.Equal (3, pm.RoadsArray.length);
		Assert.All (new[] { 1, 2 }, i => Assert.Contains (((GameObject)pm.RoadsArray [i]).name, new[] { "Road37(Clone)", "Road38(Clone)", "Road39(Clone)" }));
		Play.Near (Play.Road (pm, 0).SplitEndPoint.position, Play.Road (pm, 1).transform.position);
		Assert.True (pm.SplitSingle);
		Assert.InRange (pm.SplitSingleCount, 1, 3);
		Play.Seconds (1.5f);
		Assert.False (next.gameObject.activeSelf);
		// Add01 followed by SingleConnector puts the player back on path 02.
		pm.Add01 ();
		pm.SingleConnector ();
		Assert.Equal (2, pm.PathNumber);
		Assert.Same (pm.PathParent02.GetComponent<PathManager> (), pm.PlayerHoMove.pathContainer);
	}

	[Fact]
	public void DesertRoadsStayOnSplitRoadSingle ()
	{
		PathManagerMy pm = Play.Start (1, true);
		object next = pm.RoadsArray [1];
		pm.StartCoroutine (pm.SplitRoadSingle ());
		Play.Seconds (0.1f);
		// In the desert the same road object stays in slot 1.
		Assert.Same (next, pm.RoadsArray [1]);
	}

	[Fact]
	public void TunnelRoadsShowOneObstacleOfEachPairAndLeadOn ()
	{
		PathManagerMy pm = Play.Start (1, false, 17);
		RoadInfo tunnel = Play.Road (pm, 1);
		// Each XOR holds only if exactly one obstacle of the pair is active.
		Assert.True (tunnel.TunnelObsticalRight01.activeSelf ^ tunnel.TunnelObsticalLeft01.activeSelf);
		Assert.True (tunnel.TunnelObsticalRight02.activeSelf ^ tunnel.TunnelObsticalLeft02.activeSelf);
		Assert.True (tunnel.TunnelObsticalRight03.activeSelf ^ tunnel.TunnelObsticalLeft03.activeSelf);
		Assert.True (pm.Tunnel);
		Assert.InRange (pm.TunnelCount, 1, 3);
		pm.InTunnelRoadTrue ();
		// Jumping in the tunnel with the split flag on, the peak over sixty frames of 1/60 s must
		// stay between 1.4 and 1.9, even with an upward speed of 20.
		pm.SplitRoadOn = true;
		pm.JumpUp ();
		pm.moveDirection.y = 20;
		float top = 0;
		for (int i = 0; i < 60; i++) {
			Play.Seconds (1f / 60);
			top = System.Math.Max (top, pm.character.transform.localPosition.y);
		}
		Assert.InRange (top, 1.4f, 1.9f);
		pm.InTunnelRoadFalse ();
		Assert.False (pm.InTunnel || pm.SplitRoadOn);
	}

	[Fact]
	public void TerrainChangesAfterTheTunnel ()
	{
		PathManagerMy pm = Scene.Build (1, false, -1);
		Counts (pm, 50, 50, 50, 50);
		pm.ChangingTerrain = true;
		// TunnelRoad sets 2 to 4 tunnel roads, and each pick returns road 18 until they run out,
		// which clears Tunnel and ChangingTerrain and sets terrain 2.
		pm.TunnelRoad ();
		int tunnel = pm.TunnelCount;
		Assert.InRange (tunnel, 2, 4);
		for (int i = 0; i < tunnel; i++)
			Assert.Equal (18, Next (pm));
		Assert.False (pm.Tunnel || pm.ChangingTerrain);
		Assert.Equal (2, pm.TerrainChoice);
		pm.TerrainChoice = 3;
		// From terrain 3, ChangeTerrainAfterTunnel switches to 1 before its first yield.
		pm.StartCoroutine (pm.ChangeTerrainAfterTunnel ());
		Assert.Equal (1, pm.TerrainChoice);
	}
}
