/*
 * Tests RoadInfo's spawning of obstacles, coins, perks, gold and ramps, as well as its ground
 * textures, mesh and collider switches, tutorial state, obstacle facing and nearest-point lookup.
 * Most tests start a run with Play.Start, take a road with Play.Road and count the names that
 * Play.Spawned lists under that road. Added runs a spawning coroutine, waits one second of play
 * and returns only the growth in matching names, so earlier spawns on the same road do not skew
 * the result. Many tests set flags on the road or manager before spawning, so the order of
 * assignments and calls matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Obstacles, coins, perks and gold, ramps, the road's look.
public class RoadInfoTests
{
	/// <summary>
	/// Only these names count as obstacles, so coins, perks, gold and ramps on the same road never
	/// enter an obstacle count.
	/// </summary>
	static readonly string[] Obstacles = { "Tree", "Cactus", "Rock", "TreeStamp", "TreeFloor", "TreeFloorDesert", "TreeSlideUnder", "Fence", "TreeFall", "PoleFall", "Animal" };

	/// <summary>
	/// Counts the spawned names that appear in names; with no names given, Contains never matches
	/// and the result is zero.
	/// </summary>
	static int Count (Component road, params string[] names)
	{
		return Play.Spawned (road).Count (names.Contains);
	}

	/// <summary>
	/// The count taken before the coroutine starts is subtracted, so the result is what appeared
	/// during the one second; anything else spawning in that second is counted too.
	/// </summary>
	static int Added (RoadInfo road, System.Collections.IEnumerator routine, params string[] names)
	{
		int before = Count (road, names);
		road.StartCoroutine (routine);
		Play.Seconds (1);
		return Count (road, names) - before;
	}

	[Fact]
	public void RoadsPlaceOneObstacleAtEachPositionGroup ()
	{
		PathManagerMy pm = Play.Start (1, false, 30);
		Play.Seconds (1);
		// The first road carries no obstacles, while each following road gets four, one for each
		// position group.
		Assert.Equal (0, Count (Play.Road (pm, 0), Obstacles));
		Assert.Equal (4, Count (Play.Road (pm, 1), Obstacles));
		Assert.Equal (4, Count (Play.Road (pm, 2), Obstacles));
	}

	[Theory]
	[InlineData (2, 1)]
	[InlineData (3, 2)]
	[InlineData (6, 3)]
	public void DifficultyPlacesMoreObstaclesAtAGroupEachAtItsOwnPoint (int difficulty, int obstacles)
	{
		PathManagerMy pm = Play.Start (difficulty);
		pm.OnPath = false;
		RoadInfo road = Play.Road (pm, 0);
		Play.Seconds (1);
		// Ten rounds on the same road, each measured from the child count just before it, so every
		// round checks only its own new obstacles.
		for (int i = 0; i < 10; i++) {
			int before = road.transform.childCount;
			Assert.Equal (obstacles, Added (road, road.SpawnFromPointsPosition (road.PositionsParent04), Obstacles));
			// The children added since before are the new obstacles; if their x positions are all
			// distinct, no two share a point. For example, difficulty 6 must add three obstacles
			// at three different x values.
			var points = Enumerable.Range (before, road.transform.childCount - before).Select (c => road.transform.GetChild (c).position.x);
			Assert.Equal (obstacles, points.Distinct ().Count ());
		}
	}

	[Fact]
	public void ObstacleKindFollowsTerrainAndDesert ()
	{
		PathManagerMy pm = Play.Start ();
		RoadInfo road = Play.Road (pm, 0);
		// With both flags set, the expected kind changes only with TerrainChoice, the position
		// group and DesertLevel: Rock at group 03 by default, TreeStamp at 03 on terrain 2, Tree
		// at 02, and Cactus at 02 in the desert.
		road.OnlyJumpOverObsticle = road.OnlyTrees = true;
		Assert.Equal (1, Added (road, road.SpawnFromPointsPosition (road.PositionsParent03), "Rock"));
		pm.TerrainChoice = 2;
		Assert.Equal (1, Added (road, road.SpawnFromPointsPosition (road.PositionsParent03), "TreeStamp"));
		Assert.Equal (1, Added (road, road.SpawnFromPointsPosition (road.PositionsParent02), "Tree"));
		road.DesertLevel = true;
		Assert.Equal (1, Added (road, road.SpawnFromPointsPosition (road.PositionsParent02), "Cactus"));
	}

	[Fact]
	public void FirstRoadGetsTwoCoinLinesAndNoObstacles ()
	{
		PathManagerMy pm = Play.Start ();
		Play.Seconds (1);
		RoadInfo road = Play.Road (pm, 0);
		// The first road holds nothing but coins, 26 of them, which is two lines of 13.
		Assert.Equal (new[] { "Coins" }, Play.Spawned (road).Distinct ());
		Assert.Equal (26, Count (road, "Coins"));
		// With this flag set, a new call adds a single line of 13.
		road.SpawnOnlyCoinPathOneOrTwo = true;
		Assert.Equal (13, Added (road, road.SpawnCoinsForFirstRoad (), "Coins"));
	}

	[Fact]
	public void CoinsLineMovesTheCoinPointsToLanes ()
	{
		RoadInfo road = Play.Road (Play.Start (), 0);
		// Every coin point of both arrays is moved to x = 7, which is on no lane, so points that
		// CoinsLine moves can be told apart from points it leaves alone.
		foreach (Transform point in road.PathCoinsArray01.Concat (road.PathCoinsArray02))
			point.localPosition = new Vector3 (7, 0, point.localPosition.z);
		road.DontChangeCoinsPathPart02 = road.DontChangeCoinsPathShape02 = true;
		road.CoinsLine ();
		// Points 0, 1 and 4 onward of the first array must land on a lane at x -2, 0 or 2, while
		// points 2 and 3 and the whole second array (held by the two DontChange flags) stay at 7.
		Assert.All (road.PathCoinsArray01.Where ((p, i) => i < 2 || i > 3), p => Assert.Contains (p.localPosition.x, new[] { -2f, 0f, 2f }));
		Assert.All (road.PathCoinsArray01.Skip (2).Take (2).Concat (road.PathCoinsArray02), p => Assert.Equal (7, p.localPosition.x));
	}

	[Fact]
	public void CoinsStandAlongTheLaneOneAndAHalfApart ()
	{
		RoadInfo road = Play.Road (Play.Start (), 0);
		Play.Seconds (1);
		road.StartCoroutine (road.SpawnCoins (road.PathCoins01));
		Play.Seconds (0.1f);
		// The last 13 children of the road are the coins just spawned, in spawn order.
		Vector3[] coins = Enumerable.Range (road.transform.childCount - 13, 13).Select (i => road.transform.GetChild (i).position).ToArray ();
		// The first coin sits 5% along the road's path, raised half a unit.
		Play.Near (iTween.PointOnPath (road.Path, 0.05f) + new Vector3 (0, 0.5f, 0), coins [0]);
		// Neighbouring coins must lie 1.3 to 1.7 apart, which is a 1.5 spacing with 0.2 tolerance.
		for (int i = 1; i < 13; i++)
			Assert.InRange (Vector3.Distance (coins [i - 1], coins [i]), 1.3f, 1.7f);
	}

	[Fact]
	public void PlaceCoinsPicksAPlaceOnEachPath ()
	{
		RoadInfo road = Play.Road (Play.Start (), 0);
		road.StartCoroutine (road.PlaceCoins ());
		Play.Seconds (0.5f);
		Assert.InRange (road.CoinsPath, 1, 3);
		Assert.InRange (road.pathPercent, 0.05f, 0.69f);
		// The offset is 0.9 units expressed as a fraction of the path, checked to four places; a
		// path 60 long gives 0.015.
		Assert.Equal (0.9f / iTween.PathLength (road.Path), road.offset, 4);
		Assert.Same (road.Path03.transform.GetChild (0), road.Path [0]);
	}

	[Fact]
	public void PerksComeAtThePerkRateAndNotWhileOneIsActive ()
	{
		string[] perks = { "PerkMagnet", "PerkShield", "PerkInvisibilty", "PerkCoinDoubler", "Gold" };
		PathManagerMy pm = Play.Start ();
		Play.Seconds (1);
		// Across the three starting roads exactly one perk or gold item appears.
		Assert.Equal (1, Enumerable.Range (0, 3).Sum (i => Count (Play.Road (pm, i), perks)));
		// A rebuilt scene has PerkActive set before any time passes, so none of its roads may get
		// a perk or gold.
		pm = Scene.Build (1, false, -1);
		pm.PerkActive = true;
		Play.Seconds (1);
		Assert.Equal (0, Enumerable.Range (0, 3).Sum (i => Count (Play.Road (pm, i), perks)));
	}

	[Fact]
	public void GoldComesOnlyPastTheGoldDistance ()
	{
		PathManagerMy pm = Play.Start ();
		RoadInfo road = Play.Road (pm, 0);
		string[] perks = { "PerkMagnet", "PerkShield", "PerkInvisibilty", "PerkCoinDoubler" };
		// Forty spawns at distance 100 and forty at 101 give 80 items, and each one is either a
		// perk or gold.
		foreach (int distance in new[] { 100, 101 }) {
			pm.LevelDistanceInt = distance;
			for (int i = 0; i < 40; i++)
				road.SpawnFromPerksPosition (road.PerksParent05);
		}
		Assert.Equal (80, Count (road, perks) + Count (road, "Gold"));
		// At least 1 and at most 39 gold means gold appears only in the 101 batch and not every
		// time, so perks number at least 41: all 40 from the 100 batch plus at least one from the
		// 101 batch.
		Assert.InRange (Count (road, "Gold"), 1, 39);
		Assert.InRange (Count (road, perks), 41, 79);
	}

	[Fact]
	public void RampsStandAtEveryPointWhenFixedElseAtOne ()
	{
		PathManagerMy pm = Play.Start ();
		pm.OnPath = false;
		RoadInfo road = Play.Road (pm, 0);
		// Group, infrequent and two-ramp modes are switched off so that only the fixed-position
		// flag decides the ramp count: three ramps when fixed, one otherwise.
		road.SpawnRampGroupTrue = road.InfrequentRamp = road.TwoRampsAtPointsPosition = false;
		road.SpawnRampsFixedPositionTrue = true;
		Assert.Equal (3, Added (road, road.PlaceObsticals (), "RampJump"));
		road.SpawnRampsFixedPositionTrue = false;
		Assert.Equal (1, Added (road, road.PlaceObsticals (), "RampJump"));
		road.TwoRampsAtPointsPosition = true;
		Transform points = road.RampPointsParentClimber.transform.GetChild (0);
		// The left operand is evaluated first, so the original second and third children are moved
		// out to the road; even with fewer points left and TwoRampsAtPointsPosition set, each of
		// eight rounds must still add exactly one ramp.
		points.GetChild (2).parent = points.GetChild (1).parent = road.transform;
		for (int i = 0; i < 8; i++)
			Assert.Equal (1, Added (road, road.PlaceObsticals (), "RampJump"));
	}

	[Fact]
	public void RampGroupShowsInsteadOfJumpsAndInfrequentRampsSometimesNot ()
	{
		PathManagerMy pm = Play.Start ();
		pm.OnPath = false;
		RoadInfo road = Play.Road (pm, 0);
		road.SpawnRampJumpTrue = false;
		road.SpawnRampGroupTrue = true;
		road.InfrequentRamp = false;
		Assert.Equal (0, Added (road, road.PlaceObsticals (), "RampJump"));
		Assert.True (road.RampsGroup.activeSelf);
		road.InfrequentRamp = true;
		var shown = new System.Collections.Generic.List<bool> ();
		for (int i = 0; i < 12; i++) {
			// With no names given, Added counts nothing here and is used only to run
			// PlaceObsticals and wait one second.
			Added (road, road.PlaceObsticals ());
			shown.Add (road.RampsGroup.activeSelf);
		}
		Assert.Contains (false, shown);
		Assert.Contains (true, shown);
	}

	[Fact]
	public void GroundTextureFollowsTerrainAndMeshesAndCollidersSwitch ()
	{
		PathManagerMy pm = Play.Start ();
		RoadInfo road = Play.Road (pm, 0);
		// The default terrain uses ground texture 0; TerrainChoice 3 maps to index 2 for both
		// ground and terrain textures, with a horizontal ground tiling of 45.
		Assert.Same (road.GroundTextures [0], road.Ground.GetComponent<Renderer> ().material.mainTexture);
		pm.TerrainChoice = 3;
		road.GroundTexture ();
		Assert.Same (road.GroundTextures [2], road.Ground.GetComponent<Renderer> ().material.mainTexture);
		Assert.Same (road.TerrainTextures [2], road.TerrainGO.GetComponent<Renderer> ().material.mainTexture);
		Assert.Equal (45, road.Ground.GetComponent<Renderer> ().material.mainTextureScale.x);
		road.HideMesh ();
		Assert.False (road.Ground.activeSelf || road.TerrainGO.activeSelf);
		road.ShowMesh ();
		Assert.True (road.Ground.activeSelf && road.TerrainGO.activeSelf);
		road.DeactivateCollider ();
		Assert.False (road.Ground.GetComponent<Collider> ().enabled || road.TerrainGO.GetComponent<Collider> ().enabled);
		road.ActivateCollider ();
		Assert.True (road.Ground.GetComponent<Collider> ().enabled && road.TerrainGO.GetComponent<Collider> ().enabled);
	}

	[Fact]
	public void TutorialRoadComesBareOnce ()
	{
		PathManagerMy pm = Play.Start ();
		RoadInfo road = Play.Road (pm, 2);
		Play.Seconds (1);
		// The road is returned first and then spawned again with the tutorial on; it comes back
		// with nothing spawned, the ground hidden and TutorialOn cleared, so the tutorial applies
		// to one spawn only.
		road.StartCoroutine (road.UnSpawnQuit ());
		Play.Seconds (1);
		road.TurnTutorialOn ();
		pm.StartCoroutine (road.ccRoad.SpawnPrefab (Vector3.zero, Quaternion.identity));
		Play.Seconds (1);
		Assert.Empty (Play.Spawned (road));
		Assert.False (road.TutorialOn);
		Assert.False (road.Ground.activeSelf);
	}

	[Fact]
	public void ObstaclesLookAtTheRiderAndTreesFallOnlyWhereTheyMay ()
	{
		PathManagerMy pm = Play.Start ();
		RoadInfo road = Play.Road (pm, 0);
		Transform tree = PoolManager.Pools ["TreeFall"].Spawn (road.TreeFall.transform, new Vector3 (3, 0, 20), Quaternion.identity, road.transform);
		Play.Seconds (0.05f);
		road.ObsticalsLookAt ();
		Vector3 way = pm.Player.transform.position - tree.position;
		// The expected yaw is the direction from the tree to the player in degrees, plus 360 so
		// that a negative angle matches the 0 to 360 range that eulerAngles reports.
		Assert.Equal (Mathf.Atan2 (way.x, way.z) * Mathf.Rad2Deg + 360, tree.eulerAngles.y, 2);
		var trigger = tree.GetComponent<ObsticleTrigger> ();
		// The fall animation must start only when SpawnFromPos04 is set.
		road.SpawnFromPos04 = false;
		road.TreeFallAnimationCall ();
		Assert.False (trigger.AnimationMesh.GetComponent<Animation> ().IsPlaying ("TreeStump14"));
		road.SpawnFromPos04 = true;
		road.TreeFallAnimationCall ();
		Assert.True (trigger.AnimationMesh.GetComponent<Animation> ().IsPlaying ("TreeStump14"));
	}

	[Fact]
	public void FindNearestGivesTheClosestPoint ()
	{
		RoadInfo road = Play.Road (Play.Start (), 0);
		// An empty candidate array yields null.
		Assert.Null (road.FindNearest (new Transform[0], Vector3.zero));
		Transform[] lanes = Enumerable.Range (0, 3).Select (road.PositionsParent01.transform.GetChild).ToArray ();
		// A single candidate is returned however far away it is, and with three candidates the
		// point at z 15 is nearest to the third, whose index is kept in ClosestIndex.
		Assert.Same (lanes [0], road.FindNearest (lanes.Take (1).ToArray (), new Vector3 (-9, 0, 0)));
		Assert.Same (lanes [2], road.FindNearest (lanes, new Vector3 (-9, 0, 15)));
		Assert.Equal (2, road.ClosestIndex);
	}
}
