// Builds in code the scenes that Unity would load: the path manager's scene with its roads, and
// the two waypoint mover scenes. The tests build the same scenes through this class.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Build makes one template for each pool name and one for "Coins". Counts sorts by these
	/// lists: a name in PerkPools is a perk, one in RampPools is a ramp, "Coins" is a coin, and any
	/// other name is an obstacle.
	/// </summary>
	static readonly string[] ObstaclePools = { "Tree", "Cactus", "Rock", "TreeStamp", "TreeFloor", "TreeFloorDesert", "TreeSlideUnder", "Fence", "TreeFall", "PoleFall", "Animal" };
	static readonly string[] PerkPools = { "PerkMagnet", "PerkShield", "PerkInvisibilty", "PerkCoinDoubler", "Gold" };
	static readonly string[] RampPools = { "RampClimb", "RampPlatform", "RampJump" };

	/// <summary>
	/// The parent is set before the local position, so localPosition is read in the parent's frame;
	/// with a null parent the object is a root and the position is a world one.
	/// </summary>
	static GameObject Make (string name, GameObject parent, Vector3 localPosition)
	{
		var go = new GameObject (name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	static T Add<T> (string name, GameObject parent, Vector3 localPosition) where T : Component, new()
	{
		return Make (name, parent, localPosition).AddComponent<T> ();
	}

	// The path manager's scene: the rider, its camera, lights and sounds, a road template for each index 0 to 60, the pooled templates.
	public static PathManagerMy Build (int difficulty, bool desert, int testRoad)
	{
		// Reset empties the host's object list, so it must come before any object is made. It also
		// reseeds the random numbers, so each setting builds the same run: difficulty 2, road 5
		// and desert give seed 2000 + 5 + 7 = 2012, and difficulty 1 with no test road (-1) gives
		// 999.
		Host.Reset (difficulty * 1000 + testRoad + (desert ? 7 : 0));
		Make ("DespawnParent", null, Vector3.zero).tag = "DespawnParent";
		// Templates go under this inactive object, so none of their scripts wake, start or update,
		// and lookups and raycasts that need active objects pass over them.
		var prefabs = Make ("Prefabs", null, Vector3.zero);
		prefabs.SetActive (false);

		var root = Make ("PathManager", null, Vector3.zero);
		// Kept inactive while built, so components added below get no Awake or OnEnable until
		// every field is set; it is switched on at the end of Build.
		root.SetActive (false);
		var pm = root.AddComponent<PathManagerMy> ();
		pm.Manager = root.AddComponent<GameManager> ();
		// A negative testRoad means no test road.
		pm.Manager.TestLocal = testRoad >= 0;
		pm.TestRoadIndex = testRoad;
		pm.Difficulty = difficulty;
		pm.DesertLevel = desert;
		pm.StartSpeed = 20;
		pm.gravity = 0.5f;
		pm.jumpForce = 0.2f;
		pm.PlayerHight = 0.5f;
		pm.RotateToMover = true;
		pm.PerkRate = 2;
		pm.GoldPickUpTrue = true;
		pm.GoldPickUpCounter = 100;
		pm.RiverPathCount = 4;
		pm.DownHillPathCount = 8;
		pm.TurnPathCount = 5;
		pm.SinglesSplitCount = 7;
		pm.RoadEndPoint = Make ("StartPoint", root, Vector3.zero).transform;

		// Player holds the hoMove; Character below it holds the controller, the box collider, the
		// meshes, the camera parents, dust and shadow, so they all move with it.
		pm.Player = Make ("Player", root, Vector3.zero);
		pm.PlayerHoMove = pm.Player.AddComponent<hoMove> ();
		pm.character = Make ("Character", pm.Player, Vector3.zero);
		pm.controller = pm.character.AddComponent<CharacterController> ();
		pm.PlayerCollider = pm.character.AddComponent<BoxCollider> ();
		// Centre (0, 1, 0) and size (1, 2, 1) give a box one unit wide and deep, from the
		// character's feet up to height 2.
		pm.PlayerCollider.center = new Vector3 (0, 1, 0);
		pm.PlayerCollider.size = new Vector3 (1, 2, 1);
		pm.PlayerMesh = Make ("PlayerMesh", pm.character, Vector3.zero);
		pm.PlayerMesh.AddComponent<Animation> ();
		pm.PlayerMeshColor = Make ("PlayerMeshColor", pm.PlayerMesh, Vector3.zero);
		pm.HelmetParent = Make ("HelmetParent", pm.PlayerMesh, Vector3.zero);
		pm.PlayerMeshHandsParent = Make ("PlayerMeshHandsParent", pm.PlayerMesh, Vector3.zero);
		pm.PlayerMeshHandsParent.SetActive (false);
		pm.CamParent = Make ("CamParent", pm.character, Vector3.zero);
		pm.FirstPersonCamParent = Make ("FirstPersonCamParent", pm.character, new Vector3 (0, 1, 0));
		pm.CameraMainGO = Make ("Main Camera", pm.CamParent, new Vector3 (0, 2.5f, -4));
		pm.CameraMainGO.transform.localEulerAngles = new Vector3 (12, 0, 0);
		pm.ParticlesDust = Make ("ParticlesDust", pm.character, Vector3.zero);
		pm.ParticlesDust.SetActive (false);
		pm.ShadowSpriteAnimation = Add<ShadowSpriteAnimation> ("Shadow", pm.character, Vector3.zero);
		pm.ShadowSpriteAnimation.gameObject.AddComponent<Animation> ();
		pm.Light01 = Add<Light> ("Light01", root, Vector3.zero);
		pm.Light02 = Add<Light> ("Light02", root, Vector3.zero);
		pm.JumpSound = Sound ("JumpSound", root);
		pm.SlideSound = Sound ("SlideSound", root);
		pm.OnWoodSound = Sound ("OnWoodSound", root);
		pm.BirdsSound = Sound ("BirdsSound", root);

		var pooled = new Dictionary<string, GameObject> ();
		// One template for each of the 11 obstacle, 5 perk and 3 ramp names and for Coins, 20 in
		// all; every road is given these same ones.
		foreach (string pool in ObstaclePools.Concat (PerkPools).Concat (RampPools).Concat (new[] { "Coins" }))
			pooled [pool] = Pooled (pool, prefabs, pm);
		var grounds = new[] { new Texture { name = "Grass" }, new Texture { name = "Forest" }, new Texture { name = "Meadow" } };
		var terrains = new[] { new Texture { name = "Hills" }, new Texture { name = "ForestHills" }, new Texture { name = "MeadowHills" } };

		pm.cc = new CentralController[61];
		for (int i = 0; i <= 60; i++) {
			pm.cc [i] = Add<CentralController> ("cc" + i, root, Vector3.zero);
			pm.cc [i].Road = Road (i, pm.cc [i].gameObject, pm, pooled, grounds, terrains);
		}
		// Switching the root on runs Awake and then OnEnable on its scripts and on those of its
		// active children. The inactive road templates stay asleep, and Start waits for the first
		// frame.
		root.SetActive (true);
		return pm;
	}

	static AudioSound Sound (string name, GameObject parent)
	{
		// PlaySound plays the AudioSource of its own object, so each AudioSound gets one beside
		// it.
		var sound = Add<AudioSound> (name, parent, Vector3.zero);
		sound.gameObject.AddComponent<AudioSource> ();
		return sound;
	}

	// A pooled template: every one is an ObsticleTrigger with its pool's name, so the road's UnspawnObstical gives it back.
	static GameObject Pooled (string pool, GameObject prefabs, PathManagerMy pm)
	{
		var go = Make (pool, prefabs, Vector3.zero);
		var trigger = go.AddComponent<ObsticleTrigger> ();
		trigger.PoolName = pool;
		trigger.target = pm.Player.transform;
		// Each flag is true only for its own pool; every other pool has all four false.
		trigger.Tree = pool == "Tree";
		trigger.Fence = pool == "Fence";
		trigger.TreeFall = pool == "TreeFall";
		trigger.AnimalObstical = pool == "Animal";
		trigger.Fence02 = Make ("Fence02", go, new Vector3 (0, 1, 0));
		trigger.ParticlesLeaves = Make ("ParticlesLeaves", go, Vector3.zero);
		trigger.ParticlesDust = Make ("ParticlesDust", go, Vector3.zero);
		trigger.AnimationMesh = Make ("Mesh", go, Vector3.zero);
		trigger.AnimationMesh.AddComponent<Animation> ();
		trigger.AudioSoundScript = go.AddComponent<AudioSound> ();
		go.AddComponent<AudioSource> ();
		// Ramps go on layer 10 with a box 2 wide, 1 high and 6 long, so a raycast whose mask holds
		// layer 10 can land on them; no other template gets a box collider.
		if (pool.StartsWith ("Ramp")) {
			go.layer = 10;
			go.AddComponent<BoxCollider> ().size = new Vector3 (2, 1, 6);
		}
		return go;
	}

	const float Length = 60;

	// A point of the road's centre line at distance s, turned by the road's turn, offset sideways by x.
	static Vector3 At (float s, float x, float turn)
	{
		Vector3 p = Vector3.zero;
		for (int j = 0; j < (int)s; j++)
			p = p + Quaternion.Euler (0, turn * (j + 0.5f) / Length, 0) * Vector3.forward;
		return p + Quaternion.Euler (0, turn * s / Length, 0) * new Vector3 (x, 0, 0);
	}

	/// <summary>
	/// One child per distance, named like points01_60, in the order given, so child 0 is the first
	/// distance.
	/// </summary>
	static GameObject Points (string name, GameObject parent, float turn, float x, params float[] distances)
	{
		var go = Make (name, parent, Vector3.zero);
		foreach (float s in distances)
			Make (name + "_" + s, go, At (s, x, turn));
		return go;
	}

	/// <summary>
	/// Three markers across the road at distance s, at x = 2, 0 and -2 for lanes 1 to 3, each
	/// turned to the heading at s: on a 30 degree road at s = 15 that is 7.5 degrees.
	/// </summary>
	static GameObject Lanes (string name, GameObject parent, float turn, float s)
	{
		var go = Make (name, parent, Vector3.zero);
		for (int lane = 1; lane <= 3; lane++)
			Make (name + "_" + lane, go, At (s, 4 - 2 * lane, turn)).transform.localEulerAngles = new Vector3 (0, turn * s / Length, 0);
		return go;
	}

	static Transform[] Children (GameObject go)
	{
		return Enumerable.Range (0, go.transform.childCount).Select (go.transform.GetChild).ToArray ();
	}

	// Road i: three lanes (path 1 on the right, 3 on the left), 60 long, each a path from its start to its end and on; turn roads (25 to 29, 43 to 54) bend 30 degrees.
	static GameObject Road (int i, GameObject cc, PathManagerMy pm, Dictionary<string, GameObject> pooled, Texture[] grounds, Texture[] terrains)
	{
		float turn = (i >= 25 && i <= 29) || (i >= 43 && i <= 54) ? 30 : 0;
		var go = Make ("Road" + i, cc, Vector3.zero);
		// The template stays inactive; CentralController clones it and switches the clone on.
		go.SetActive (false);
		var road = go.AddComponent<RoadInfo> ();
		road.PManager = pm;
		road.DesertLevel = i >= 41;
		road.Road19 = i == 19;
		road.Tunnel = i == 17;
		GameObject[] paths = new GameObject[3];
		for (int lane = 1; lane <= 3; lane++)
			paths [lane - 1] = Points ("points0" + lane, go, turn, 4 - 2 * lane, 0, Length, Length + 6);
		road.Path01 = paths [0];
		road.Path02 = paths [1];
		road.Path03 = paths [2];
		road.PathFirstWaypoint01 = paths [0].transform.GetChild (0);
		road.PathFirstWaypoint02 = paths [1].transform.GetChild (0);
		road.PathFirstWaypoint03 = paths [2].transform.GetChild (0);
		// The end point lies on the centre line at distance 60, turned by the full turn; the split
		// end point lies 10 to its right.
		road.EndPoint = Make ("EndPoint", go, At (Length, 0, turn)).transform;
		road.EndPoint.localEulerAngles = new Vector3 (0, turn, 0);
		road.SplitEndPoint = Make ("SplitEndPoint", go, At (Length, 10, turn)).transform;
		road.SplitEndPoint.localEulerAngles = new Vector3 (0, turn, 0);
		road.PathCoins01 = Points ("PathCoins01", go, turn, 2, 5, 15, 25, 35, 45, 55);
		road.PathCoins02 = Points ("PathCoins02", go, turn, -2, 5, 15, 25, 35, 45, 55);
		road.PathCoinsArray01 = Children (road.PathCoins01);
		road.PathCoinsArray02 = Children (road.PathCoins02);
		// These lanes sit at distance 0 and are never turned, whatever the road's turn.
		road.PathCoinsPosX01 = Lanes ("PathCoinsPosX01", go, 0, 0);
		road.PathCoinsPosX02 = Lanes ("PathCoinsPosX02", go, 0, 0);
		road.Ground = Make ("Ground", go, Vector3.zero);
		road.TerrainGO = Make ("Terrain", go, Vector3.zero);
		// Ground and terrain each get a renderer and a box collider on layer 0, so a raycast with
		// layer 0 in its mask can hit them.
		foreach (GameObject mesh in new[] { road.Ground, road.TerrainGO }) {
			mesh.AddComponent<Renderer> ();
			mesh.AddComponent<BoxCollider> ();
		}
		road.GroundTextures = grounds;
		road.TerrainTextures = terrains;
		road.PositionsParent01 = Lanes ("PositionsParent01", go, turn, 15);
		road.PositionsParent02 = Lanes ("PositionsParent02", go, turn, 25);
		road.PositionsParent03 = Lanes ("PositionsParent03", go, turn, 35);
		road.PositionsParent04 = Lanes ("PositionsParent04", go, turn, 45);
		road.SpawnFromPos01 = road.SpawnFromPos02 = road.SpawnFromPos03 = true;
		// Exactly one of SpawnFromPos04 and SpawnFromThreeOrFour is true on each road: the first
		// on even indices, the second on odd ones.
		road.SpawnFromPos04 = i % 2 == 0;
		road.SpawnFromThreeOrFour = i % 2 == 1;
		road.PerksParent05 = Lanes ("PerksParent05", go, turn, 30);
		road.SpawnPerks = true;
		road.SpawnRamps = true;
		road.SpawnRampJumpTrue = true;
		// Road 0 has the group, fixed-position and infrequent ramp flags set; road 12 has only
		// group and fixed positions; road 13 has only TwoRampsAtPointsPosition.
		road.SpawnRampGroupTrue = i % 3 == 0;
		road.SpawnRampsFixedPositionTrue = i % 4 == 0;
		road.TwoRampsAtPointsPosition = i % 4 == 1;
		road.InfrequentRamp = i % 5 == 0;
		road.RampsGroup = Make ("RampsGroup", go, At (52, 0, turn));
		road.RampPointsParentClimber = Make ("RampPointsParentClimber", go, Vector3.zero);
		// Its three markers at distance 55 are reached through RampPointsParentClimber, so the
		// returned object is not kept.
		Lanes ("RampPoints", road.RampPointsParentClimber, turn, 55);
		// Only road 17 is a tunnel; its obstacle pairs stand 15, 30 and 45 along, 2 to the right
		// and 2 to the left.
		if (road.Tunnel) {
			road.TunnelObsticalRight01 = Make ("TunnelObsticalRight01", go, At (15, 2, turn));
			road.TunnelObsticalLeft01 = Make ("TunnelObsticalLeft01", go, At (15, -2, turn));
			road.TunnelObsticalRight02 = Make ("TunnelObsticalRight02", go, At (30, 2, turn));
			road.TunnelObsticalLeft02 = Make ("TunnelObsticalLeft02", go, At (30, -2, turn));
			road.TunnelObsticalRight03 = Make ("TunnelObsticalRight03", go, At (45, 2, turn));
			road.TunnelObsticalLeft03 = Make ("TunnelObsticalLeft03", go, At (45, -2, turn));
		}
		road.Tree = pooled ["Tree"];
		road.Cactus = pooled ["Cactus"];
		road.Rock = pooled ["Rock"];
		road.TreeStamp = pooled ["TreeStamp"];
		road.TreeFloor = pooled ["TreeFloor"];
		road.TreeFloorDesert = pooled ["TreeFloorDesert"];
		road.TreeSlideUnder = pooled ["TreeSlideUnder"];
		road.Fence = pooled ["Fence"];
		road.TreeFall = pooled ["TreeFall"];
		road.PoleFall = pooled ["PoleFall"];
		road.Animal = pooled ["Animal"];
		road.Coin = pooled ["Coins"];
		road.PerkMagnet = pooled ["PerkMagnet"];
		road.PerkShield = pooled ["PerkShield"];
		road.PerkInvisibilty = pooled ["PerkInvisibilty"];
		road.PerkCoinDoubler = pooled ["PerkCoinDoubler"];
		road.Gold = pooled ["Gold"];
		road.RampClimber = pooled ["RampClimb"];
		road.RampPlatform = pooled ["RampPlatform"];
		road.RampJump = pooled ["RampJump"];
		return go;
	}

	public static GameObject[] Roads (PathManagerMy pm)
	{
		return (GameObject[])pm.RoadsArray.ToBuiltin (typeof(GameObject));
	}

	// Active pooled objects standing on the roads in play, by kind: obstacles, coins, perks, ramps.
	public static int[] Counts (PathManagerMy pm)
	{
		var counts = new int[4];
		foreach (GameObject road in Roads (pm).Where (r => r.activeSelf))
			foreach (Transform t in Children (road).Where (t => t.gameObject.activeSelf)) {
				var trigger = t.GetComponent<ObsticleTrigger> ();
				if (trigger != null)
					counts [trigger.PoolName == "Coins" ? 1 : PerkPools.Contains (trigger.PoolName) ? 2 : RampPools.Contains (trigger.PoolName) ? 3 : 0]++;
			}
		return counts;
	}

	// The waypoint mover scenes: a path of five waypoints, and a player with its hoMove.
	public static MonoBehaviour BuildMover (bool test)
	{
		// The seed is fixed at 1; the five waypoints run round a 40 by 40 square and end where
		// they began, at (0, 0, 0).
		Host.Reset (1);
		var path = Make ("Path", null, Vector3.zero);
		foreach (Vector3 p in new[] { new Vector3 (0, 0, 0), new Vector3 (0, 0, 40), new Vector3 (40, 0, 40), new Vector3 (40, 0, 0), new Vector3 (0, 0, 0) })
			Make ("Waypoint", path, p);
		var player = Make ("Player", null, Vector3.zero);
		// The player and movers are active when their scripts are added, so Awake and OnEnable run
		// before the fields below are set; only Start, on the first frame, sees them.
		var move = player.AddComponent<hoMove> ();
		if (test) {
			var mover = Add<SWpathmoverTest> ("PathMover", null, Vector3.zero);
			mover.path = path;
			mover.PlayerMover = player;
			mover.PlayerHoMove = move;
			mover.StartSpeed = 10;
			return mover;
		}
		var simple = Add<SWpathmover> ("PathMover", null, Vector3.zero);
		simple.path = path;
		simple.Player = player;
		simple.PlayerHoMove = move;
		return simple;
	}
}
