/*
 * Drives one pooled road segment: when the object is enabled it registers with the PathManagerMy
 * found in the scene, picks ground textures, randomizes tunnel blockers and starts coroutines that
 * fill the segment with obstacles, coin lines, perks and ramps taken from PoolManager pools. Spawn
 * locations come from the children of configured parent objects, and coin lines are bent sideways
 * onto lane markers before coins are dropped along them by iTween path sampling. Most working
 * values, such as the spawn point arrays, the candidate index list and the current pick, live in
 * public fields that each spawn method overwrites, so they only mean something within the call
 * that set them. PManager must be assigned before the object is enabled, and on release UnSpawnNow
 * or UnSpawnQuit broadcasts the unspawn message, restores the first waypoints and hands the object
 * back to CentralController after short delays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Unity component on a road prefab; most fields are inspector-set references and flags, and the
/// rest are scratch values shared by the spawn methods below.
/// </summary>
[Serializable]
public class RoadInfo : MonoBehaviour
{
	public bool PlaceRandomObsticals;
	public bool DontPlaceObsticalsPath01;
	public bool DontPlaceObsticalsPath02;
	public bool DontPlaceObsticalsPath03;
	/// <summary>
	/// Read by PlaceCoins: a true value skips CoinsPlacment for the matching lane path.
	/// </summary>
	public bool DontPlaceCoinsPath01;
	public bool DontPlaceCoinsPath02;
	public bool DontPlaceCoinsPath03;
	public bool NoObsticalsPath01;
	public bool NoObsticalsPath02;
	public bool NoObsticalsPath03;
	public bool PlaceFixedObsticals;
	/// <summary>
	/// Sent to PManager by SendEndInfo, SplitPositionBack and SendEndInfoForSplit.
	/// </summary>
	public Transform EndPoint;
	/// <summary>
	/// StartSettings overwrites this with 90 whenever it runs on an active object.
	/// </summary>
	public int EndAngle;
	/// <summary>
	/// Lane waypoint parents; their children, in hierarchy order, are the path points read by
	/// GetLastWaypoints, OnDrawGizmos and the coin placement methods.
	/// </summary>
	public GameObject Path01;
	public GameObject Path02;
	public GameObject Path03;
	/// <summary>
	/// Filled from the lane parents' children by GetLastWaypoints, and again on every OnDrawGizmos
	/// call.
	/// </summary>
	public Transform[] PathArray01;
	public Transform[] PathArray02;
	public Transform[] PathArray03;
	/// <summary>
	/// Parents whose children form the two coin lines that SpawnCoins walks along.
	/// </summary>
	public GameObject PathCoins01;
	public GameObject PathCoins02;
	/// <summary>
	/// Parents of lane marker transforms; CoinsLine copies only the local x of their first three
	/// children onto the coin line points.
	/// </summary>
	public GameObject PathCoinsPosX01;
	public GameObject PathCoinsPosX02;
	/// <summary>
	/// Skips coins on line one; when SpawnOnlyCoinPathOneOrTwo is set, this flag and its line-two
	/// partner are overwritten every time coins are placed.
	/// </summary>
	public bool DontSpawnCoinsPath01;
	/// <summary>
	/// The Shape flag stops all sideways reshaping of coin line one in CoinsLine, while each Part
	/// flag locks only one pair of its points.
	/// </summary>
	public bool DontChangeCoinsPathShape01;
	public bool DontChangeCoinsPathPart01;
	public bool DontChangeCoinsPathPart02;
	public bool DontChangeCoinsPathPart03;
	/// <summary>
	/// When set, exactly one of the two coin lines gets coins, chosen by a 50/50 draw.
	/// </summary>
	public bool SpawnOnlyCoinPathOneOrTwo;
	public bool DontSpawnCoinsPath02;
	/// <summary>
	/// The same locking as above, applied to coin line two.
	/// </summary>
	public bool DontChangeCoinsPathShape02;
	public bool DontChangeCoinsPathTwoPart01;
	public bool DontChangeCoinsPathTwoPart02;
	public bool DontChangeCoinsPathTwoPart03;
	/// <summary>
	/// Coin line points reshaped by CoinsLine; it indexes elements 0 to 5, so each array needs at
	/// least six entries, and in this class only OnDrawGizmos fills them.
	/// </summary>
	public Transform[] PathCoinsArray01;
	public Transform[] PathCoinsArray02;
	/// <summary>
	/// Lane marker arrays that CoinsLine rebuilds on every call; only indices 0 to 2 are used.
	/// </summary>
	public Transform[] PathCoinsPosXArray01;
	public Transform[] PathCoinsPosXArray02;
	/// <summary>
	/// Desert roads keep their ground meshes visible on enable, skip GroundTexture, and swap trees,
	/// floor trees and falling trees for their desert counterparts.
	/// </summary>
	public bool DesertLevel;
	/// <summary>
	/// Extra terrain and ground pairs: in the collider and mesh toggles the 02 pair follows only
	/// TwoGroundMeshes, and the 03 and 04 pairs follow only FourGroundMeshes.
	/// </summary>
	public bool TwoGroundMeshes;
	public bool FourGroundMeshes;
	/// <summary>
	/// Second-to-last waypoint of each lane, set by GetLastWaypoints and sent to PManager by
	/// SendEndWaypointsInfo.
	/// </summary>
	public Transform PathLastWaypoint01;
	public Transform PathLastWaypoint02;
	public Transform PathLastWaypoint03;
	/// <summary>
	/// First waypoint of each lane; StoreFirstWaypoints saves its local position and
	/// ReStoreFirstWaypoints puts it back when the road is unspawned.
	/// </summary>
	public Transform PathFirstWaypoint01;
	public Transform PathFirstWaypoint02;
	public Transform PathFirstWaypoint03;
	/// <summary>
	/// Saved local positions; they stay Vector3.zero until StoreFirstWaypoints runs.
	/// </summary>
	public Vector3 DefultPathFirstWaypoint01;
	public Vector3 DefultPathFirstWaypoint02;
	public Vector3 DefultPathFirstWaypoint03;
	public float StartTime;
	/// <summary>
	/// OnEnable, the spawn methods and the unspawn coroutine all dereference this; StartSettings
	/// looks it up only while it is still null.
	/// </summary>
	public PathManagerMy PManager;
	/// <summary>
	/// Receives this object through UnspawnPrefab at the end of the unspawn coroutines.
	/// </summary>
	public CentralController ccRoad;
	/// <summary>
	/// Primary terrain and ground meshes; the collider and mesh toggles always switch these, unlike
	/// the numbered pairs below.
	/// </summary>
	public GameObject TerrainGO;
	public GameObject Ground;
	public GameObject TerrainGO02;
	public GameObject Ground02;
	public GameObject TerrainGO03;
	public GameObject Ground03;
	public GameObject TerrainGO04;
	public GameObject Ground04;
	public bool PlaceCoinsTrue = false;
	/// <summary>
	/// Scratch waypoint array shared by SpawnCoins and CoinsPlacment; each call rebuilds it from
	/// the parent it is given.
	/// </summary>
	public Transform[] Path;
	/// <summary>
	/// Sampling values are fractions of the whole path: offset is a distance divided by the path
	/// length, and pathPercent is the starting fraction.
	/// </summary>
	public float offset;
	public float pathPercent;
	public float pathPosition;
	public Vector3 CoinsdropPosition;
	public Vector3 coordinateOnPath;
	public GameObject Tree;
	public GameObject TreeFloor;
	public GameObject TreeFloorDesert;
	public GameObject TreeFall;
	public GameObject PoleFall;
	public GameObject Fence;
	public GameObject Rock;
	public GameObject TreeStamp;
	public GameObject TreeSlideUnder;
	public GameObject Animal;
	public bool NoAnimal;
	public GameObject Cactus;
	public GameObject RampClimber;
	public GameObject RampPlatform;
	public GameObject RampJump;
	public GameObject Coin;
	public GameObject PerkMagnet;
	public GameObject PerkShield;
	public GameObject PerkInvisibilty;
	public GameObject PerkCoinDoubler;
	public GameObject Gold;
	/// <summary>
	/// 1 to 4 choose a perk pool; 5 means gold was spawned instead (see SpawnFromPerksPosition).
	/// </summary>
	public int SelectPerk;
	public GameObject TunnelObsticalRight01;
	public GameObject TunnelObsticalRight02;
	public GameObject TunnelObsticalRight03;
	public GameObject TunnelObsticalLeft01;
	public GameObject TunnelObsticalLeft02;
	public GameObject TunnelObsticalLeft03;
	/// <summary>
	/// Holds the result of Random.Range(1, 3), which is 1 or 2 because the integer upper bound is
	/// exclusive.
	/// </summary>
	public int TunnelObsticalChoise;
	public bool Tunnel;
	/// <summary>
	/// Suppresses obstacle placement for the next enable only; AddToRoadsManagerArray clears it.
	/// </summary>
	public bool TutorialOn;
	/// <summary>
	/// Set for Road19 at game start; that road gets coins but no obstacles, and the flag is then
	/// cleared.
	/// </summary>
	public bool FirstRoad;
	public bool Road19;
	/// <summary>
	/// While true, UnSpawn ignores requests; OnEnable resets it to false.
	/// </summary>
	public bool RoadInUse;
	public Transform SplitEndPoint;
	public int CoinsPath;
	public bool CoinsOnly;
	public float Obsticaloffset;
	/// <summary>
	/// Per-point parents collected from RampPointsParentClimber by PlaceObsticals.
	/// </summary>
	public Transform[] RampPointsArray;
	public int SelectObsticle;
	public Vector3 ObsticlePosition;
	/// <summary>
	/// UnityScript Array of candidate indices into SpawnPointsArray; picked entries are removed, so
	/// later obstacles within one call land on other points.
	/// </summary>
	public Array SpawnPointsArrayNumbers = new Array();
	/// <summary>
	/// Spawn points of the parent being processed; every spawn call replaces it.
	/// </summary>
	public Transform[] SpawnPointsArray;
	public Transform[] SpawnPointsArrayBuiltin;
	/// <summary>
	/// Choose which position parents PlaceObsticals draws from; sets 03 and 04 can also be chosen
	/// by a 50/50 draw through SpawnFromThreeOrFour.
	/// </summary>
	public bool SpawnFromPos01;
	public bool SpawnFromPos02;
	public bool OnlyTrees;
	public bool SpawnFromPos03;
	public bool OnlyJumpOverObsticle;
	public bool SpawnFromPos04;
	public bool SpawnFromThreeOrFour;
	public GameObject PositionsParent01;
	public GameObject PositionsParent02;
	public GameObject PositionsParent03;
	public GameObject PositionsParent04;
	public bool SpawnPerks;
	public GameObject PerksParent05;
	public bool SpawnRamps;
	/// <summary>
	/// Working copies of the ramp options, set from the public flags on each PlaceObsticals run.
	/// </summary>
	private bool SpawnRampsTrue;
	private bool SpawnClimber;
	private bool SpawnPlatform;
	public bool InfrequentRamp;
	public bool SpawnRampJumpTrue;
	public bool SpawnRampGroupTrue;
	private bool SpawnRampJump;
	private bool SpawnRampGroup;
	public GameObject RampsGroup;
	public bool SpawnRampsFixedPositionTrue;
	private bool SpawnRampsFixedPosition;
	public GameObject RampPointsParentClimber;
	public GameObject RampPointsParentPlatform;
	public GameObject RampsParentFix08;
	public GameObject RampsParentFix09;
	public Vector3 Position01;
	public Vector3 Position02;
	public int SpawnLength01;
	public int SpawnPick01;
	public int SpawnPickArray;
	/// <summary>
	/// Extra-obstacle flags: SpawnFromPointsPosition sets them from PManager.Difficulty, and
	/// AddToRoadsManagerArray clears them on every enable.
	/// </summary>
	public bool TwoObsticalsAtPointsPosition;
	public bool ThreeObsticalsAtPointsPosition;
	/// <summary>
	/// Allows a second jump ramp at a different point, on a 50/50 draw, when ramp positions are
	/// random.
	/// </summary>
	public bool TwoRampsAtPointsPosition;
	/// <summary>
	/// GroundTexture indexes these at 0 to 2 according to PManager.TerrainChoice.
	/// </summary>
	public Texture[] TerrainTextures;
	public Texture[] GroundTextures;
	public int TextureIndex;
	public bool DontHaveGrass;
	public bool SpawnGold;
	/// <summary>
	/// 1 climb, 2 platform, 3 jump ramp; PlaceObsticals sets 3 before it spawns ramps.
	/// </summary>
	public int SelectRamp;
	public int SelectObsticleType;
	public Array SpawnPointsArrayArray = new Array();
	public GameObject PrefabCoin;
	/// <summary>
	/// Height added above the path to each coin; SpawnCoins sets it to 0.5.
	/// </summary>
	public float CoinsYHight;
	/// <summary>
	/// Index of the last nearest transform found by FindNearest when it searches more than one
	/// element.
	/// </summary>
	public int ClosestIndex;
	public float pathLength;
	
	
	/// <summary>
	/// Does anything only on an active object; there it finds the scene's PathManagerMy only if
	/// none is assigned, and resets EndAngle to 90.
	/// </summary>
	public virtual void StartSettings()
	{
		if (gameObject.activeInHierarchy) 
		{
			if (PManager == null) 
			{
				PManager = (PathManagerMy)UnityEngine.Object.FindObjectOfType(typeof(PathManagerMy));
			}
			EndAngle = 90;
		}
	}
	
	
	/// <summary>
	/// Caches the children of each lane parent and takes the second-to-last child as the lane's
	/// last waypoint, so every lane needs at least two children or the index is out of range.
	/// Example: five children give index 3.
	/// </summary>
	public virtual void GetLastWaypoints()
	{
		PathArray01 = new Transform[Path01.transform.childCount];
		int i = 0;
		while (i < Path01.transform.childCount)
		{
			PathArray01[i] = Path01.transform.GetChild(i).transform;
			i++;
		}
		
		
		PathLastWaypoint01 = PathArray01[PathArray01.Length - 2].transform;
		PathArray02 = new Transform[Path02.transform.childCount];
		i = 0;
		while (i < Path02.transform.childCount)
		{
			PathArray02[i] = Path02.transform.GetChild(i).transform;
			i++;
		}
		
		
		PathLastWaypoint02 = PathArray02[PathArray02.Length - 2].transform;
		PathArray03 = new Transform[Path03.transform.childCount];
		i = 0;
		while (i < Path03.transform.childCount)
		{
			PathArray03[i] = Path03.transform.GetChild(i).transform;
			i++;
		}
		
		
		PathLastWaypoint03 = PathArray03[PathArray03.Length - 2].transform;
	}
	
	
	/// <summary>
	/// Run this before the road is moved or reused; ReStoreFirstWaypoints writes these values back
	/// during unspawn.
	/// </summary>
	public virtual void StoreFirstWaypoints()
	{
		DefultPathFirstWaypoint01 = PathFirstWaypoint01.localPosition;
		DefultPathFirstWaypoint02 = PathFirstWaypoint02.localPosition;
		DefultPathFirstWaypoint03 = PathFirstWaypoint03.localPosition;
	}
	
	
	public virtual void ReStoreFirstWaypoints()
	{
		PathFirstWaypoint01.localPosition = DefultPathFirstWaypoint01;
		PathFirstWaypoint02.localPosition = DefultPathFirstWaypoint02;
		PathFirstWaypoint03.localPosition = DefultPathFirstWaypoint03;
	}
	
	
	/// <summary>
	/// Runs on every reuse from the pool: hides non-desert meshes, clears the in-use flag,
	/// registers with PManager and starts spawning.
	/// </summary>
	public virtual void OnEnable()
	{
		if (!DesertLevel) 
		{
			HideMesh();
		}
		RoadInUse = false;
		AddToRoadsManagerArray();
		// Tunnel roads switch all six blockers off, then draw 1 or 2 for each of the three pairs,
		// enabling the right blocker on 1 and the left on 2, so exactly one blocker per pair is
		// active.
		if (Tunnel) 
		{
			PManager.TunnelRoad();
			TunnelObsticalRight01.SetActive(false);
			TunnelObsticalLeft01.SetActive(false);
			TunnelObsticalRight02.SetActive(false);
			TunnelObsticalLeft02.SetActive(false);
			TunnelObsticalRight03.SetActive(false);
			TunnelObsticalLeft03.SetActive(false);
			TunnelObsticalChoise = UnityEngine.Random.Range(1, 3);
			if (TunnelObsticalChoise == 1) 
			{
				TunnelObsticalRight01.SetActive(true);
			}
			else
			{
				TunnelObsticalLeft01.SetActive(true);
			}
			TunnelObsticalChoise = UnityEngine.Random.Range(1, 3);
			if (TunnelObsticalChoise == 1) 
			{
				TunnelObsticalRight02.SetActive(true);
			}
			else
			{
				TunnelObsticalLeft02.SetActive(true);
			}
			TunnelObsticalChoise = UnityEngine.Random.Range(1, 3);
			if (TunnelObsticalChoise == 1) 
			{
				TunnelObsticalRight03.SetActive(true);
			}
			else
			{
				TunnelObsticalLeft03.SetActive(true);
			}
		}
	}
	
	
	/// <summary>
	/// Registers the road with PManager and resets the extra-obstacle flags so difficulty is
	/// checked afresh, then decides what to spawn.
	/// </summary>
	public virtual void AddToRoadsManagerArray()
	{
		PManager.RoadsList(gameObject);
		TwoObsticalsAtPointsPosition = false;
		ThreeObsticalsAtPointsPosition = false;
		// Road19 at game start counts as the first road; this has to run before the checks below
		// so they already see it.
		if ((Road19 && PManager.StartOfGame)) 
		{
			FirstRoad = true;
		}
		if (!DontHaveGrass) 
		{
			GroundTexture();
		}
		// Obstacles, coins, perks and ramps come only for ordinary roads; a tutorial road gets
		// none of them, and the first road gets coins alone.
		if ((!TutorialOn && !FirstRoad)) 
		{
			StartCoroutine(PlaceObsticals());
		}
		// The tutorial flag lasts for one enable only.
		if (TutorialOn) 
		{
			TutorialOn = false;
		}
		if (FirstRoad) 
		{
			StartCoroutine(SpawnCoinsForFirstRoad());
			FirstRoad = false;
		}
	}
	
	
	public virtual void TurnTutorialOn()
	{
		TutorialOn = true;
	}
	
	
	public virtual void TurnTutorialOff()
	{
		TutorialOn = false;
	}
	
	
	/// <summary>
	/// Turns off the colliders on the terrain and ground meshes; PlaceObsticals calls it once
	/// placement ends, and UnSpawnQuit and game-over UnSpawnNow call it before release.
	/// </summary>
	public virtual void DeactivateCollider()
	{
		TerrainGO.GetComponent<Collider>().enabled = false;
		Ground.GetComponent<Collider>().enabled = false;
		// The 02 pair is handled only when TwoGroundMeshes is set and the 03 and 04 pairs only
		// when FourGroundMeshes is set; the two flags act independently.
		if (TwoGroundMeshes) 
		{
			{
				TerrainGO02.GetComponent<Collider>().enabled = false;
				Ground02.GetComponent<Collider>().enabled = false;
			}
		}
		if (FourGroundMeshes) 
		{
			{
				TerrainGO03.GetComponent<Collider>().enabled = false;
				Ground03.GetComponent<Collider>().enabled = false;
				TerrainGO04.GetComponent<Collider>().enabled = false;
				Ground04.GetComponent<Collider>().enabled = false;
			}
		}
	}
	
	
	/// <summary>
	/// Mirror of DeactivateCollider that follows the same flag rules.
	/// </summary>
	public virtual void ActivateCollider()
	{
		TerrainGO.GetComponent<Collider>().enabled = true;
		Ground.GetComponent<Collider>().enabled = true;
		if (TwoGroundMeshes) 
		{
			{
				TerrainGO02.GetComponent<Collider>().enabled = true;
				Ground02.GetComponent<Collider>().enabled = true;
			}
		}
		if (FourGroundMeshes) 
		{
			{
				TerrainGO03.GetComponent<Collider>().enabled = true;
				Ground03.GetComponent<Collider>().enabled = true;
				TerrainGO04.GetComponent<Collider>().enabled = true;
				Ground04.GetComponent<Collider>().enabled = true;
			}
		}
	}
	
	
	/// <summary>
	/// Sends LookAtTarget to this object and all its children, including spawned obstacles parented
	/// here; DontRequireReceiver avoids an error when nothing handles it.
	/// </summary>
	public virtual void ObsticalsLookAt()
	{
		BroadcastMessage("LookAtTarget", SendMessageOptions.DontRequireReceiver);
	}
	
	
	/// <summary>
	/// Only roads that use the 04 position set, where falling obstacles are spawned, forward the
	/// fall animation message.
	/// </summary>
	public virtual void TreeFallAnimationCall()
	{
		if (SpawnFromPos04) 
		{
			BroadcastMessage("FallTreeAnimation", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	/// <summary>
	/// Marks the road as in use, so UnSpawn leaves it alone until NotInUse is called.
	/// </summary>
	public virtual void InUse()
	{
		RoadInUse = true;
	}
	
	
	public virtual void NotInUse()
	{
		RoadInUse = false;
	}
	
	
	/// <summary>
	/// Immediate teardown that ignores RoadInUse and the game-over delay: colliders go off, spawned
	/// obstacles are told to unspawn, first waypoints are restored and the lane parents get fixed
	/// names back, then after 0.5 s the object is handed to CentralController.
	/// </summary>
	public virtual IEnumerator UnSpawnQuit()
	{
		DeactivateCollider();
		BroadcastMessage("UnspawnObstical", SendMessageOptions.DontRequireReceiver);
		ReStoreFirstWaypoints();
		Path01.name = "points01";
		Path02.name = "points02";
		Path03.name = "points03";
		yield return new WaitForSeconds(0.5f);
		ccRoad.UnspawnPrefab(gameObject);
	}
	
	
	/// <summary>
	/// Requests made while RoadInUse is true are dropped, not queued.
	/// </summary>
	public virtual void UnSpawn()
	{
		if (!RoadInUse) 
		{
			StartCoroutine(UnSpawnNow());
		}
	}
	
	
	/// <summary>
	/// Normal teardown: waits 0.5 s, and on game over also disables colliders and waits 5.5 s more.
	/// The road then goes back to CentralController 1 s after the call normally, or 6.5 s after it
	/// on game over.
	/// </summary>
	public virtual IEnumerator UnSpawnNow()
	{
		yield return new WaitForSeconds(0.5f);
		if (PManager.GameOverTrue) 
		{
			DeactivateCollider();
			yield return new WaitForSeconds(5.5f);
		}
		BroadcastMessage("UnspawnObstical", SendMessageOptions.DontRequireReceiver);
		ReStoreFirstWaypoints();
		Path01.name = "points01";
		Path02.name = "points02";
		Path03.name = "points03";
		yield return new WaitForSeconds(0.5f);
		ccRoad.UnspawnPrefab(gameObject);
	}
	
	
	/// <summary>
	/// Forwarders that hand this road's lanes, end point and last waypoints to PManager.
	/// </summary>
	public virtual void SendPathInfo()
	{
		PManager.RoadPathInfo(Path01, Path02, Path03);
	}
	
	
	public virtual void SendEndInfo()
	{
		PManager.RoadEndInfo(EndPoint);
	}
	
	
	/// <summary>
	/// Sends whatever GetLastWaypoints last stored; before that method runs these values are null.
	/// </summary>
	public virtual void SendEndWaypointsInfo()
	{
		PManager.RoadEndWaypointsInfo(PathLastWaypoint01, PathLastWaypoint02, PathLastWaypoint03);
	}
	
	
	/// <summary>
	/// Gives PManager the split end point; SplitPositionBack sends the regular EndPoint through the
	/// same call.
	/// </summary>
	public virtual void SplitPosition()
	{
		PManager.SplitRoadEndInfo(SplitEndPoint);
	}
	
	
	public virtual void SplitPositionBack()
	{
		PManager.SplitRoadEndInfo(EndPoint);
	}
	
	
	public virtual void SendEndInfoForSplit()
	{
		PManager.NextRoadEndInfo(EndPoint);
	}
	
	
	/// <summary>
	/// Main placement coroutine, started from AddToRoadsManagerArray. One-frame yields separate the
	/// stages so pooled spawns are spread over several frames, and each position set finishes
	/// before the next starts. Obstacles come first, then coin reshaping and coins, then at most
	/// one perk, then ramps, and finally the ground colliders are switched off.
	/// </summary>
	public virtual IEnumerator PlaceObsticals()
	{
		yield return null;
		if (SpawnFromPos01) 
		{
			yield return StartCoroutine(SpawnFromPointsPosition(PositionsParent01));
		}
		yield return null;
		if (SpawnFromPos02) 
		{
			yield return StartCoroutine(SpawnFromPointsPosition(PositionsParent02));
		}
		yield return null;
		if (SpawnFromPos03) 
		{
			yield return StartCoroutine(SpawnFromPointsPosition(PositionsParent03));
		}
		yield return null;
		if (SpawnFromPos04) 
		{
			yield return StartCoroutine(SpawnFromPointsPosition(PositionsParent04));
		}
		// Chooses set 03 when Random.value is above 0.5 and set 04 otherwise; this comes in
		// addition to any 03 and 04 spawns above.
		if (SpawnFromThreeOrFour) 
		{
			if (!(UnityEngine.Random.value <= 0.5f)) 
			{
				yield return StartCoroutine(SpawnFromPointsPosition(PositionsParent03));
			}
			else
			{
				yield return StartCoroutine(SpawnFromPointsPosition(PositionsParent04));
			}
		}
		// The lines must be reshaped before coins are dropped along them.
		CoinsLine();
		yield return null;
		// Keeps exactly one coin line; both flags are overwritten, so their inspector values have
		// no effect on such roads.
		if (SpawnOnlyCoinPathOneOrTwo) 
		{
			if (!(UnityEngine.Random.value <= 0.5f)) 
			{
				DontSpawnCoinsPath01 = false;
				DontSpawnCoinsPath02 = true;
			}
			else
			{
				DontSpawnCoinsPath02 = false;
				DontSpawnCoinsPath01 = true;
			}
		}
		if (!DontSpawnCoinsPath01) 
		{
			yield return StartCoroutine(SpawnCoins(PathCoins01));
		}
		if (!DontSpawnCoinsPath02) 
		{
			yield return StartCoroutine(SpawnCoins(PathCoins02));
		}
		yield return null;
		// A perk appears only when none is active and the cooldown has passed; spawning one
		// restarts the cooldown, PerkRate seconds from now.
		if ((SpawnPerks && !PManager.PerkActive && !(Time.time <= PManager.NextPerkTime))) 
		{
			SpawnFromPerksPosition(PerksParent05);
			PManager.NextPerkTime = Time.time + PManager.PerkRate;
		}
		yield return null;
		if (SpawnRamps) 
		{
			// The ramp group is hidden first and is shown again below only if it is chosen.
			if (SpawnRampGroupTrue) 
			{
				RampsGroup.SetActive(false);
			}
			SpawnRampsTrue = true;
			if (SpawnRampJumpTrue) 
			{
				SpawnRampJump = true;
			}
			if (SpawnRampGroupTrue) 
			{
				SpawnRampGroup = true;
			}
			SpawnRampsFixedPosition = SpawnRampsFixedPositionTrue;
			// With both ramp kinds allowed, a 50/50 draw keeps one: a value above 0.5 gives jump
			// ramps, otherwise the group.
			if ((SpawnRampJumpTrue && SpawnRampGroupTrue)) 
			{
				if (!(UnityEngine.Random.value <= 0.5f)) 
				{
					SpawnRampJump = true;
					SpawnRampGroup = false;
					RampsGroup.SetActive(false);
				}
				else
				{
					SpawnRampJump = false;
					SpawnRampGroup = true;
				}
			}
			// InfrequentRamp drops all ramps for this road about half the time.
			if ((InfrequentRamp && !(UnityEngine.Random.value <= 0.5f)))
			{
				SpawnRampsTrue = false;
			} 
			if (SpawnRampsTrue) 
			{
				if (SpawnRampGroup) 
				{
					RampsGroup.SetActive(true);
				}
				// Each child of RampPointsParentClimber is itself a parent of candidate points;
				// jump ramps are spawned for one child per frame.
				if (SpawnRampJump) 
				{
					RampPointsArray = new Transform[RampPointsParentClimber.transform.childCount];
					SelectRamp = 3;
					int j = 0;
					while (j < RampPointsParentClimber.transform.childCount)
					{
						RampPointsArray[j] = RampPointsParentClimber.transform.GetChild(j).transform;
						SpawnFromRampsPosition(RampPointsArray[j].gameObject);
						yield return null;
						j++;
					}
					yield return null;
				}
			} 
		}	
		DeactivateCollider();
	}
	
	
	/// <summary>
	/// Coin-only variant for the first road: the same reshaping and line selection as
	/// PlaceObsticals, but no obstacles, perks or ramps, and the colliders stay on.
	/// </summary>
	public virtual IEnumerator SpawnCoinsForFirstRoad()
	{
		CoinsLine();
		yield return null;
		if (SpawnOnlyCoinPathOneOrTwo) 
		{
			if (!(UnityEngine.Random.value <= 0.5f)) 
			{
				DontSpawnCoinsPath01 = false;
				DontSpawnCoinsPath02 = true;
			}
			else
			{
				DontSpawnCoinsPath02 = false;
				DontSpawnCoinsPath01 = true;
			}
		}
		if (!DontSpawnCoinsPath01) 
		{
			yield return StartCoroutine(SpawnCoins(PathCoins01));
		}
		if (!DontSpawnCoinsPath02) 
		{
			yield return StartCoroutine(SpawnCoins(PathCoins02));
		}
	}
	
	
	/// <summary>
	/// Hides the ground and terrain meshes under the same flag rules as DeactivateCollider;
	/// OnEnable calls it for non-desert roads.
	/// </summary>
	public virtual void HideMesh()
	{
		Ground.SetActive(false);
		TerrainGO.SetActive(false);
		if (TwoGroundMeshes) 
		{
			Ground02.SetActive(false);
			TerrainGO02.SetActive(false);
		}
		if (FourGroundMeshes) 
		{
			Ground03.SetActive(false);
			TerrainGO03.SetActive(false);
			Ground04.SetActive(false);
			TerrainGO04.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Reverses HideMesh under the same flag rules.
	/// </summary>
	public virtual void ShowMesh()
	{
		Ground.SetActive(true);
		TerrainGO.SetActive(true);
		if (TwoGroundMeshes) 
		{
			Ground02.SetActive(true);
			TerrainGO02.SetActive(true);
		}
		if (FourGroundMeshes) 
		{
			Ground03.SetActive(true);
			TerrainGO03.SetActive(true);
			Ground04.SetActive(true);
			TerrainGO04.SetActive(true);
		}
	}
	
	
	/// <summary>
	/// Applies ground and terrain textures for PManager.TerrainChoice 1 to 3 (array indices 0 to
	/// 2); choice 1 tiles the ground 15 times and choices 2 and 3 tile it 45 times, while any other
	/// choice leaves the materials as they are. Renderer.material gives each renderer its own
	/// material instance, so other roads keep their textures.
	/// </summary>
	public virtual void GroundTexture()
	{
		if (!DesertLevel) 
		{
			if (PManager.TerrainChoice == 1) 
			{
				Ground.GetComponent<Renderer>().material.mainTextureScale = new Vector2(15, 15);
				Ground.GetComponent<Renderer>().material.mainTexture = GroundTextures[0];
				TerrainGO.GetComponent<Renderer>().material.mainTexture = TerrainTextures[0];
			}
			if (PManager.TerrainChoice == 2) 
			{
				Ground.GetComponent<Renderer>().material.mainTextureScale = new Vector2(45, 45);
				Ground.GetComponent<Renderer>().material.mainTexture = GroundTextures[1];
				TerrainGO.GetComponent<Renderer>().material.mainTexture = TerrainTextures[1];
			}
			if (PManager.TerrainChoice == 3) 
			{
				Ground.GetComponent<Renderer>().material.mainTextureScale = new Vector2(45, 45);
				Ground.GetComponent<Renderer>().material.mainTexture = GroundTextures[2];
				TerrainGO.GetComponent<Renderer>().material.mainTexture = TerrainTextures[2];
			}
		}
	}
	
	
	/// <summary>
	/// Spawns one obstacle at a random child of the given parent, and on higher difficulty up to
	/// two more at other children. The parent needs at least one child, because the first pick
	/// indexes the arrays without a length check. SelectObsticle sets the category and
	/// SelectObsticleType the kind within it, and the extra obstacles reuse both.
	/// </summary>
	public virtual IEnumerator SpawnFromPointsPosition(GameObject SpawnPointsParent)
	{
		if (gameObject.activeInHierarchy == true) 
		{
			SpawnPointsArrayArray.Clear();
			SpawnPointsArray = (Transform[])SpawnPointsArrayArray.ToBuiltin(typeof(Transform));
			SpawnPointsArray = new Transform[SpawnPointsParent.transform.childCount];
			SpawnPointsArrayNumbers.Clear();
			SpawnPointsArrayNumbers = new Array();
			// The candidate list starts as 0 to n-1, one entry per child, so removing an entry
			// later rules that child out.
			int i = 0;
			while (i < SpawnPointsParent.transform.childCount)
			{
				SpawnPointsArray[i] = SpawnPointsParent.transform.GetChild(i).transform;
				SpawnPointsArrayNumbers[i] = i;
				i++;
			}
			SpawnLength01 = SpawnPointsArray.Length;
			// Integer Random.Range excludes the upper bound, so the pick runs from 0 to n-1.
			SpawnPick01 = UnityEngine.Random.Range(0, SpawnLength01);
			SpawnPickArray = (int)SpawnPointsArrayNumbers[SpawnPick01];
			Position01 = SpawnPointsArray[SpawnPickArray].transform.position;
			Quaternion rotation = SpawnPointsArray[SpawnPickArray].transform.rotation;
			// Category 1 to 3 by default, overridden per parent below: set 02 with OnlyTrees
			// forces 1, set 03 gives 2 or 3 (3 with OnlyJumpOverObsticle), and set 04 always gives
			// 4.
			SelectObsticle = UnityEngine.Random.Range(1, 4);
			if ((SpawnPointsParent == PositionsParent02 && OnlyTrees)) 
			{
				SelectObsticle = 1;
			}
			if (SpawnPointsParent == PositionsParent03) 
			{
				SelectObsticle = UnityEngine.Random.Range(2, 4);
				if (OnlyJumpOverObsticle) 
				{
					SelectObsticle = 3;
				}
			}
			if (SpawnPointsParent == PositionsParent04) 
			{
				// Tree animations are reset before a new falling obstacle is placed.
				BroadcastMessage("ResetTreeAnimation", SendMessageOptions.DontRequireReceiver);
				SelectObsticle = 4;
			}
			if (SelectObsticle == 1) 
			{
				// Type 1 to 4, where types 1 and 4 both give a tree or cactus, so that outcome has
				// twice the odds of the others; types 2 and 3 give a rock on terrain 1 or 3 and a
				// stump on terrain 2.
				SelectObsticleType = UnityEngine.Random.Range(1, 5);
				if (OnlyTrees) 
				{
					SelectObsticleType = 1;
				}
				if ((SelectObsticleType == 1 || SelectObsticleType == 4)) 
				{
					if (!DesertLevel) 
					{
						PoolManager.Pools["Tree"].Spawn(Tree.transform, Position01, rotation, transform);
					}
					if (DesertLevel) 
					{
						PoolManager.Pools["Cactus"].Spawn(Cactus.transform, Position01, rotation, transform);
					}
				}
				if (SelectObsticleType == 2) 
				{
					if ((PManager.TerrainChoice == 1 || PManager.TerrainChoice == 3)) 
					{
						PoolManager.Pools["Rock"].Spawn(Rock.transform, Position01, rotation, transform);
					}
					if (PManager.TerrainChoice == 2) 
					{
						PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position01, rotation, transform);
					}
				}
				if (SelectObsticleType == 3) 
				{
					if ((PManager.TerrainChoice == 1 || PManager.TerrainChoice == 3)) 
					{
						PoolManager.Pools["Rock"].Spawn(Rock.transform, Position01, rotation, transform);
					}
					if (PManager.TerrainChoice == 2) 
					{
						PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position01, rotation, transform);
					}
				}
			}
			if (SelectObsticle == 2) 
			{
				// Type 1 gives a floor tree (its desert variant on desert levels); type 2 gives
				// the slide-under tree raised 1 unit above the point.
				SelectObsticleType = UnityEngine.Random.Range(1, 3);
				if (SelectObsticleType == 1) 
				{
					if (!DesertLevel) 
					{
						PoolManager.Pools["TreeFloor"].Spawn(TreeFloor.transform, Position01, rotation, transform);
					}
					if (DesertLevel) 
					{
						PoolManager.Pools["TreeFloorDesert"].Spawn(TreeFloorDesert.transform, Position01, rotation, transform);
					}
				}
				if (SelectObsticleType == 2) 
				{
					PoolManager.Pools["TreeSlideUnder"].Spawn(TreeSlideUnder.transform, Position01 + new Vector3(0, 1f, 0), rotation, transform);
				}
			}
			if (SelectObsticle == 3) 
			{
				// Type 1 gives a fence, and types 2 and 3 a rock or stump by terrain;
				// OnlyJumpOverObsticle forces type 2.
				SelectObsticleType = UnityEngine.Random.Range(1, 4);
				if (OnlyJumpOverObsticle) 
				{
					SelectObsticleType = 2;
				}
				if (SelectObsticleType == 1) 
				{
					PoolManager.Pools["Fence"].Spawn(Fence.transform, Position01, rotation, transform);
				}
				if (SelectObsticleType == 2) 
				{
					if ((PManager.TerrainChoice == 1 || PManager.TerrainChoice == 3)) 
					{
						PoolManager.Pools["Rock"].Spawn(Rock.transform, Position01, rotation, transform);
					}
					if (PManager.TerrainChoice == 2) 
					{
						PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position01, rotation, transform);
					}
				}
				if (SelectObsticleType == 3) 
				{
					if ((PManager.TerrainChoice == 1 || PManager.TerrainChoice == 3)) 
					{
						PoolManager.Pools["Rock"].Spawn(Rock.transform, Position01, rotation, transform);
					}
					if (PManager.TerrainChoice == 2) 
					{
						PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position01, rotation, transform);
					}
				}
			}
			if (SelectObsticle == 4) 
			{
				// Half the time a falling tree or pole; otherwise an animal, or the falling
				// obstacle again when NoAnimal is set.
				if (!(UnityEngine.Random.value <= 0.5f)) 
				{
					if (!DesertLevel) 
					{
						PoolManager.Pools["TreeFall"].Spawn(TreeFall.transform, Position01, rotation, transform);
					}
					if (DesertLevel) 
					{
						PoolManager.Pools["PoleFall"].Spawn(PoleFall.transform, Position01, rotation, transform);
					}
				}
				else
				{
					if (!NoAnimal) 
					{
						PoolManager.Pools["Animal"].Spawn(Animal.transform, Position01, rotation, transform);
					}
					if (NoAnimal) 
					{
						if (!DesertLevel) 
						{
							PoolManager.Pools["TreeFall"].Spawn(TreeFall.transform, Position01, rotation, transform);
						}
						if (DesertLevel) 
						{
							PoolManager.Pools["PoleFall"].Spawn(PoleFall.transform, Position01, rotation, transform);
						}
					}
				}
			}
			// One frame passes before any extra obstacles are placed.
			yield return null;
			// Difficulty above 2 enables a second obstacle and above 5 a third; once set, the
			// flags stay on for the rest of this placement.
			if (PManager.Difficulty > 2) 
			{
				TwoObsticalsAtPointsPosition = true;
			}
			if (PManager.Difficulty > 5) 
			{
				ThreeObsticalsAtPointsPosition = true;
			}
			if (TwoObsticalsAtPointsPosition) 
			{
				// Removes the first pick from the candidates so the second obstacle lands
				// elsewhere. Example: four children give [0,1,2,3]; a first pick of 1 leaves
				// [0,2,3], and a second pick of 2 selects child 3. With only one child the list
				// becomes empty, SpawnPickArray keeps its old value, and the second obstacle uses
				// the first point.
				SpawnPointsArrayNumbers.RemoveAt(SpawnPick01);
				SpawnLength01 = SpawnPointsArrayNumbers.length;
				SpawnPick01 = UnityEngine.Random.Range(0, SpawnLength01);
				if (SpawnLength01 > 0) 
				{
					SpawnPickArray = (int)SpawnPointsArrayNumbers[SpawnPick01];
				}
				Position02 = SpawnPointsArray[SpawnPickArray].transform.position;
				rotation = SpawnPointsArray[SpawnPickArray].transform.rotation;
				if (SpawnPointsParent == PositionsParent04) 
				{
					SelectObsticle = 4;
				}
				// With 90% odds the second obstacle repeats the first one's category and type;
				// category 2 and the fence type get no second obstacle, and category 4 always gets
				// one.
				if ((SelectObsticle == 1 && !(UnityEngine.Random.value <= 0.1f))) 
				{
					if ((SelectObsticleType == 1 || SelectObsticleType == 4)) 
					{
						if (!DesertLevel) 
						{
							PoolManager.Pools["Tree"].Spawn(Tree.transform, Position02, rotation, transform);
						}
						if (DesertLevel) 
						{
							PoolManager.Pools["Cactus"].Spawn(Cactus.transform, Position02, rotation, transform);
						}
					}
					if (SelectObsticleType == 2) 
					{
						if ((PManager.TerrainChoice == 1 || PManager.TerrainChoice == 3)) 
						{
							PoolManager.Pools["Rock"].Spawn(Rock.transform, Position02, rotation, transform);
						}
						if (PManager.TerrainChoice == 2) 
						{
							PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position02, rotation, transform);
						}
					}
					if (SelectObsticleType == 3) 
					{
						if ((PManager.TerrainChoice == 1 || PManager.TerrainChoice == 3)) 
						{
							PoolManager.Pools["Rock"].Spawn(Rock.transform, Position02, rotation, transform);
						}
						if (PManager.TerrainChoice == 2) 
						{
							PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position02, rotation, transform);
						}
					}
				}
				if ((SelectObsticle == 3 && !(UnityEngine.Random.value <= 0.1f))) 
				{
					if (SelectObsticleType == 2) 
					{
						if ((PManager.TerrainChoice == 1 || PManager.TerrainChoice == 3)) 
						{
							PoolManager.Pools["Rock"].Spawn(Rock.transform, Position02, rotation, transform);
						}
						if (PManager.TerrainChoice == 2) 
						{
							PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position02, rotation, transform);
						}
					}
					if (SelectObsticleType == 3) 
					{
						if ((PManager.TerrainChoice == 1 || PManager.TerrainChoice == 3)) 
						{
							PoolManager.Pools["Rock"].Spawn(Rock.transform, Position02, rotation, transform);
						}
						if (PManager.TerrainChoice == 2) 
						{
							PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position02, rotation, transform);
						}
					}
				}
				if (SelectObsticle == 4) 
				{
					if (!(UnityEngine.Random.value <= 0.5f)) 
					{
						if (!DesertLevel) 
						{
							PoolManager.Pools["TreeFall"].Spawn(TreeFall.transform, Position02, rotation, transform);
						}
						if (DesertLevel) 
						{
							PoolManager.Pools["PoleFall"].Spawn(PoleFall.transform, Position02, rotation, transform);
						}
					}
					else
					{
						if (!NoAnimal) 
						{
							PoolManager.Pools["Animal"].Spawn(Animal.transform, Position02, rotation, transform);
						}
						if (NoAnimal) 
						{
							if (!DesertLevel) 
							{
								PoolManager.Pools["TreeFall"].Spawn(TreeFall.transform, Position02, rotation, transform);
							}
							if (DesertLevel) 
							{
								PoolManager.Pools["PoleFall"].Spawn(PoleFall.transform, Position02, rotation, transform);
							}
						}
					}
				}
			}
			// A third obstacle needs candidates left and difficulty above 5, and it removes the
			// second pick in the same way. Example: with three children [0,1,2], picks of 0 and
			// then list index 1 (child 2) leave [1], so the third obstacle goes to child 1.
			SpawnLength01 = SpawnPointsArrayNumbers.length;
			if ((SpawnLength01 > 0 && ThreeObsticalsAtPointsPosition)) 
			{
				SpawnPointsArrayNumbers.RemoveAt(SpawnPick01);
				SpawnLength01 = SpawnPointsArrayNumbers.length;
				SpawnPick01 = UnityEngine.Random.Range(0, SpawnLength01);
				if (SpawnLength01 > 0) 
				{
					SpawnPickArray = (int)SpawnPointsArrayNumbers[SpawnPick01];
					Position02 = SpawnPointsArray[SpawnPickArray].transform.position;
					rotation = SpawnPointsArray[SpawnPickArray].transform.rotation;
					if (SpawnPointsParent == PositionsParent04) 
					{
						SelectObsticle = 4;
					}
					// For category 1 types 1 and 4, the third obstacle is a stump on every terrain
					// and level, unlike the first two.
					if ((SelectObsticle == 1 && !(UnityEngine.Random.value <= 0.1f))) 
					{
						if ((SelectObsticleType == 1 || SelectObsticleType == 4)) 
						{
							PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position02, rotation, transform);
						}
						if (SelectObsticleType == 2) 
						{
							if ((PManager.TerrainChoice == 1 || PManager.TerrainChoice == 3)) 
							{
								PoolManager.Pools["Rock"].Spawn(Rock.transform, Position02, rotation, transform);
							}
							if (PManager.TerrainChoice == 2) 
							{
								PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position02, rotation, transform);
							}
						}
						if (SelectObsticleType == 3) 
						{
							if ((PManager.TerrainChoice == 1 || PManager.TerrainChoice == 3)) 
							{
								PoolManager.Pools["Rock"].Spawn(Rock.transform, Position02, rotation, transform);
							}
							if (PManager.TerrainChoice == 2) 
							{
								PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position02, rotation, transform);
							}
						}
					}
					if ((SelectObsticle == 3 && !(UnityEngine.Random.value <= 0.1f))) 
					{
						if (SelectObsticleType == 2) 
						{
							if ((PManager.TerrainChoice == 1 || PManager.TerrainChoice == 3)) 
							{
								PoolManager.Pools["Rock"].Spawn(Rock.transform, Position02, rotation, transform);
							}
							if (PManager.TerrainChoice == 2) 
							{
								PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position02, rotation, transform);
							}
						}
						if (SelectObsticleType == 3) 
						{
							if ((PManager.TerrainChoice == 1 || PManager.TerrainChoice == 3)) 
							{
								PoolManager.Pools["Rock"].Spawn(Rock.transform, Position02, rotation, transform);
							}
							if (PManager.TerrainChoice == 2) 
							{
								PoolManager.Pools["TreeStamp"].Spawn(TreeStamp.transform, Position02, rotation, transform);
							}
						}
					}
					if (SelectObsticle == 4) 
					{
						if (!(UnityEngine.Random.value <= 0.5f)) 
						{
							if (!DesertLevel) 
							{
								PoolManager.Pools["TreeFall"].Spawn(TreeFall.transform, Position02, rotation, transform);
							}
							if (DesertLevel) 
							{
								PoolManager.Pools["PoleFall"].Spawn(PoleFall.transform, Position02, rotation, transform);
							}
						}
						else
						{
							if (!NoAnimal) 
							{
								PoolManager.Pools["Animal"].Spawn(Animal.transform, Position02, rotation, transform);
							}
							if (NoAnimal) 
							{
								if (!DesertLevel) 
								{
									PoolManager.Pools["TreeFall"].Spawn(TreeFall.transform, Position02, rotation, transform);
								}
								if (DesertLevel) 
								{
									PoolManager.Pools["PoleFall"].Spawn(PoleFall.transform, Position02, rotation, transform);
								}
							}
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Spawns one pickup, raised 1 unit, at a random child of the given parent; the parent needs at
	/// least one child.
	/// </summary>
	public virtual void SpawnFromPerksPosition(GameObject SpawnPointsParent)
	{
		if (gameObject.activeInHierarchy == true) 
		{
			SpawnPointsArray = new Transform[SpawnPointsParent.transform.childCount];
			SpawnPointsArrayNumbers = new Array();
			for (int i = 0; i < SpawnPointsParent.transform.childCount; i++)
			{
				SpawnPointsArray[i] = SpawnPointsParent.transform.GetChild(i).transform;
				SpawnPointsArrayNumbers[i] = i;
			}
			SpawnLength01 = SpawnPointsArray.Length;
			SpawnPick01 = UnityEngine.Random.Range(0, SpawnLength01);
			SpawnPickArray = (int)SpawnPointsArrayNumbers[SpawnPick01];
			Position01 = SpawnPointsArray[SpawnPickArray].transform.position;
			Quaternion rotation = SpawnPointsArray[SpawnPickArray].transform.rotation;
			// A roll of 5 spawns gold when PManager allows a gold pickup and LevelDistanceInt
			// exceeds GoldPickUpCounter, and SelectPerk then stays 5 so no perk follows. Otherwise
			// the perk is rerolled from 1 to 4, so a failed gold roll still yields a perk.
			SelectPerk = UnityEngine.Random.Range(1, 6);
			SpawnGold = false;
			if ((SelectPerk == 5 && PManager.GoldPickUpTrue == true && PManager.LevelDistanceInt > PManager.GoldPickUpCounter)) 
			{
				SpawnGold = true;
				PoolManager.Pools["Gold"].Spawn(Gold.transform, Position01 + new Vector3(0, 1, 0), rotation, transform);
			}
			if (!SpawnGold) 
			{
				SelectPerk = UnityEngine.Random.Range(1, 5);
			}
			if (SelectPerk == 1) 
			{
				PoolManager.Pools["PerkMagnet"].Spawn(PerkMagnet.transform, Position01 + new Vector3(0, 1, 0), rotation, transform);
			}
			if (SelectPerk == 2) 
			{
				PoolManager.Pools["PerkShield"].Spawn(PerkShield.transform, Position01 + new Vector3(0, 1, 0), rotation, transform);
			}
			if (SelectPerk == 3) 
			{
				PoolManager.Pools["PerkInvisibilty"].Spawn(PerkInvisibilty.transform, Position01 + new Vector3(0, 1, 0), rotation, transform);
			}
			if (SelectPerk == 4) 
			{
				PoolManager.Pools["PerkCoinDoubler"].Spawn(PerkCoinDoubler.transform, Position01 + new Vector3(0, 1, 0), rotation, transform);
			}
		}
	}
	
	
	/// <summary>
	/// Spawns ramps for one group of points, building the arrays and candidate list as
	/// SpawnFromPointsPosition does, so the parent needs at least one child.
	/// </summary>
	public virtual void SpawnFromRampsPosition(GameObject SpawnPointsParent)
	{
		if (gameObject.activeInHierarchy == true) 
		{
			SpawnPointsArrayArray.Clear();
			SpawnPointsArray = (Transform[])SpawnPointsArrayArray.ToBuiltin(typeof(Transform));
			SpawnPointsArray = new Transform[SpawnPointsParent.transform.childCount];
			SpawnPointsArrayNumbers.Clear();
			SpawnPointsArrayNumbers = new Array();
			SpawnPointsArray = new Transform[SpawnPointsParent.transform.childCount];
			SpawnPointsArrayNumbers = new Array();
			int i = 0;
			while (i < SpawnPointsParent.transform.childCount)
			{
				SpawnPointsArray[i] = SpawnPointsParent.transform.GetChild(i).transform;
				SpawnPointsArrayNumbers[i] = i;
				i++;
			}
			SpawnLength01 = SpawnPointsArray.Length;
			SpawnPick01 = UnityEngine.Random.Range(0, SpawnLength01);
			SpawnPickArray = (int)SpawnPointsArrayNumbers[SpawnPick01];
			// Fixed mode puts a ramp of type SelectRamp (1 climb, 2 platform, 3 jump) on every
			// child point.
			if (SpawnRampsFixedPosition) 
			{
				int j = 0;
				while (j < SpawnPointsArray.Length)
				{
					Position01 = SpawnPointsArray[j].transform.position;
					Quaternion rotation = SpawnPointsArray[j].transform.rotation;
					if (SelectRamp == 1) 
					{
						PoolManager.Pools["RampClimb"].Spawn(RampClimber.transform, Position01, rotation, transform);
					}
					if (SelectRamp == 2) 
					{
						PoolManager.Pools["RampPlatform"].Spawn(RampPlatform.transform, Position01, rotation, transform);
					}
					if (SelectRamp == 3) 
					{
						PoolManager.Pools["RampJump"].Spawn(RampJump.transform, Position01, rotation, transform);
					}
					j++;
				}
			}
			// Random mode places only jump ramps: one at the pick, and a second at a different
			// point when TwoRampsAtPointsPosition is set, there are at least two points and a
			// 50/50 draw passes; the length check keeps the shrunken list non-empty.
			if (!SpawnRampsFixedPosition) 
			{
				Position01 = SpawnPointsArray[SpawnPickArray].transform.position;
				Quaternion rotation = SpawnPointsArray[SpawnPickArray].transform.rotation;
				if (SelectRamp == 3) 
				{
					PoolManager.Pools["RampJump"].Spawn(RampJump.transform, Position01, rotation, transform);
				}
				if ((TwoRampsAtPointsPosition && SpawnLength01 > 1 && !(UnityEngine.Random.value <= 0.5f))) 
				{
					SpawnPointsArrayNumbers.RemoveAt(SpawnPick01);
					SpawnLength01 = SpawnPointsArrayNumbers.length;
					SpawnPick01 = UnityEngine.Random.Range(0, SpawnLength01);
					SpawnPickArray = (int)SpawnPointsArrayNumbers[SpawnPick01];
					Position02 = SpawnPointsArray[SpawnPickArray].transform.position;
					rotation = SpawnPointsArray[SpawnPickArray].transform.rotation;
					if (SelectRamp == 3) 
					{
						PoolManager.Pools["RampJump"].Spawn(RampJump.transform, Position02, rotation, transform);
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Bends the two coin lines sideways onto lane markers. For each line three markers are drawn
	/// independently, and each pair of coin points, (0,1), (2,3) and (4,5), takes the local x of
	/// one marker while keeping its own y and z. Example: draws of 2, 3 and 1 give x values from
	/// markers 1, 1, 2, 2, 0, 0.
	/// </summary>
	public virtual void CoinsLine()
	{
		PathCoinsPosXArray01 = new Transform[PathCoinsPosX01.transform.childCount];
		int i = 0;
		while (i < PathCoinsPosX01.transform.childCount)
		{
			PathCoinsPosXArray01[i] = PathCoinsPosX01.transform.GetChild(i).transform;
			i++;
		}
		
		
		PathCoinsPosXArray02 = new Transform[PathCoinsPosX02.transform.childCount];
		i = 0;
		while (i < PathCoinsPosX02.transform.childCount)
		{
			PathCoinsPosXArray02[i] = PathCoinsPosX02.transform.GetChild(i).transform;
			i++;
		}
		
		
		Transform LineTo01NewPosition01 = null;
		Transform LineTo01NewPosition02 = null;
		Transform LineTo01NewPosition03 = null;
		Transform LineTo02NewPosition04 = null;
		Transform LineTo02NewPosition05 = null;
		Transform LineTo02NewPosition06 = null;
		Vector3 coinPosition;
		// Range(1, 4) yields 1, 2 or 3, selecting one of the first three markers, so each marker
		// parent needs at least three children.
		int ArrayChoice = Mathf.Abs(UnityEngine.Random.Range(1, 4));
		if (ArrayChoice == 1) 
		{
			LineTo01NewPosition01 = PathCoinsPosXArray01[0];
		}
		else
		{
			if (ArrayChoice == 2) 
			{
				LineTo01NewPosition01 = PathCoinsPosXArray01[1];
			}
			else
			{
				if (ArrayChoice == 3) 
				{
					LineTo01NewPosition01 = PathCoinsPosXArray01[2];
				}
			}
		}
		ArrayChoice = Mathf.Abs(UnityEngine.Random.Range(1, 4));
		if (ArrayChoice == 1) 
		{
			LineTo01NewPosition02 = PathCoinsPosXArray01[0];
		}
		else
		{
			if (ArrayChoice == 2) 
			{
				LineTo01NewPosition02 = PathCoinsPosXArray01[1];
			}
			else
			{
				if (ArrayChoice == 3) 
				{
					LineTo01NewPosition02 = PathCoinsPosXArray01[2];
				}
			}
		}
		ArrayChoice = Mathf.Abs(UnityEngine.Random.Range(1, 4));
		if (ArrayChoice == 1) 
		{
			LineTo01NewPosition03 = PathCoinsPosXArray01[0];
		}
		else
		{
			if (ArrayChoice == 2) 
			{
				LineTo01NewPosition03 = PathCoinsPosXArray01[1];
			}
			else
			{
				if (ArrayChoice == 3) 
				{
					LineTo01NewPosition03 = PathCoinsPosXArray01[2];
				}
			}
		}
		// The marker draws above happen even when reshaping is locked; the flags only skip the
		// writes.
		if (!DontChangeCoinsPathShape01) 
		{
			if (!DontChangeCoinsPathPart01) 
			{
				coinPosition = PathCoinsArray01[0].localPosition;
				coinPosition.x = LineTo01NewPosition01.localPosition.x;
				PathCoinsArray01[0].localPosition = coinPosition;
				coinPosition = PathCoinsArray01[1].localPosition;
				coinPosition.x = LineTo01NewPosition01.localPosition.x;
				PathCoinsArray01[1].localPosition = coinPosition;
			}
			if (!DontChangeCoinsPathPart02) 
			{
				coinPosition = PathCoinsArray01[2].localPosition;
				coinPosition.x = LineTo01NewPosition02.localPosition.x;
				PathCoinsArray01[2].localPosition = coinPosition;
				// With about 20% odds the middle pair's first point stays on the previous marker,
				// which moves the lane change one point later.
				if (!(UnityEngine.Random.value <= 0.8f)) 
				{
					coinPosition = PathCoinsArray01[2].localPosition;
					coinPosition.x = LineTo01NewPosition01.localPosition.x;
					PathCoinsArray01[2].localPosition = coinPosition;
				}
				coinPosition = PathCoinsArray01[3].localPosition;
				coinPosition.x = LineTo01NewPosition02.localPosition.x;
				PathCoinsArray01[3].localPosition = coinPosition;
			}
			if (!DontChangeCoinsPathPart03) 
			{
				coinPosition = PathCoinsArray01[4].localPosition;
				coinPosition.x = LineTo01NewPosition03.localPosition.x;
				PathCoinsArray01[4].localPosition = coinPosition;
				// The same 20% shift for the last pair, this time relative to the middle marker.
				if (!(UnityEngine.Random.value <= 0.8f)) 
				{
					coinPosition = PathCoinsArray01[4].localPosition;
					coinPosition.x = LineTo01NewPosition02.localPosition.x;
					PathCoinsArray01[4].localPosition = coinPosition;
				}
				coinPosition = PathCoinsArray01[5].localPosition;
				coinPosition.x = LineTo01NewPosition03.localPosition.x;
				PathCoinsArray01[5].localPosition = coinPosition;
			}
		}
		// Line two repeats the same procedure with its own markers and lock flags.
		ArrayChoice = Mathf.Abs(UnityEngine.Random.Range(1, 4));
		if (ArrayChoice == 1) 
		{
			LineTo02NewPosition04 = PathCoinsPosXArray02[0];
		}
		else
		{
			if (ArrayChoice == 2) 
			{
				LineTo02NewPosition04 = PathCoinsPosXArray02[1];
			}
			else
			{
				if (ArrayChoice == 3) 
				{
					LineTo02NewPosition04 = PathCoinsPosXArray02[2];
				}
			}
		}
		ArrayChoice = Mathf.Abs(UnityEngine.Random.Range(1, 4));
		if (ArrayChoice == 1) 
		{
			LineTo02NewPosition05 = PathCoinsPosXArray02[0];
		}
		else
		{
			if (ArrayChoice == 2) 
			{
				LineTo02NewPosition05 = PathCoinsPosXArray02[1];
			}
			else
			{
				if (ArrayChoice == 3) 
				{
					LineTo02NewPosition05 = PathCoinsPosXArray02[2];
				}
			}
		}
		ArrayChoice = Mathf.Abs(UnityEngine.Random.Range(1, 4));
		if (ArrayChoice == 1) 
		{
			LineTo02NewPosition06 = PathCoinsPosXArray02[0];
		}
		else
		{
			if (ArrayChoice == 2) 
			{
				LineTo02NewPosition06 = PathCoinsPosXArray02[1];
			}
			else
			{
				if (ArrayChoice == 3) 
				{
					LineTo02NewPosition06 = PathCoinsPosXArray02[2];
				}
			}
		}
		if (!DontChangeCoinsPathShape02) 
		{
			if (!DontChangeCoinsPathTwoPart01) 
			{
				coinPosition = PathCoinsArray02[0].localPosition;
				coinPosition.x = LineTo02NewPosition04.localPosition.x;
				PathCoinsArray02[0].localPosition = coinPosition;
				coinPosition = PathCoinsArray02[1].localPosition;
				coinPosition.x = LineTo02NewPosition04.localPosition.x;
				PathCoinsArray02[1].localPosition = coinPosition;
			}
			if (!DontChangeCoinsPathTwoPart02) 
			{
				coinPosition = PathCoinsArray02[2].localPosition;
				coinPosition.x = LineTo02NewPosition05.localPosition.x;
				PathCoinsArray02[2].localPosition = coinPosition;
				if (!(UnityEngine.Random.value <= 0.8f)) 
				{
					coinPosition = PathCoinsArray02[2].localPosition;
					coinPosition.x = LineTo02NewPosition04.localPosition.x;
					PathCoinsArray02[2].localPosition = coinPosition;
				}
				coinPosition = PathCoinsArray02[3].localPosition;
				coinPosition.x = LineTo02NewPosition05.localPosition.x;
				PathCoinsArray02[3].localPosition = coinPosition;
			}
			if (!DontChangeCoinsPathTwoPart03) 
			{
				coinPosition = PathCoinsArray02[4].localPosition;
				coinPosition.x = LineTo02NewPosition06.localPosition.x;
				PathCoinsArray02[4].localPosition = coinPosition;
				if (!(UnityEngine.Random.value <= 0.8f)) 
				{
					coinPosition = PathCoinsArray02[4].localPosition;
					coinPosition.x = LineTo02NewPosition05.localPosition.x;
					PathCoinsArray02[4].localPosition = coinPosition;
				}
				coinPosition = PathCoinsArray02[5].localPosition;
				coinPosition.x = LineTo02NewPosition06.localPosition.x;
				PathCoinsArray02[5].localPosition = coinPosition;
			}
		}
	}
	
	
	/// <summary>
	/// Drops 13 pooled coins along the given line, 0.5 above it and rotated 90 degrees about Z. The
	/// first sits at 5% of the path and each later coin is 1.5 divided by the path length further
	/// on. Example: a 30-unit path gives an offset of 0.05 and coins at 0.05, 0.10 and so on up to
	/// 0.65. On a path shorter than about 19 units the last fractions pass 1.
	/// </summary>
	public virtual IEnumerator SpawnCoins(GameObject PathParent)
	{
		CoinsYHight = 0.5f;
		Path = new Transform[PathParent.transform.childCount];
		for (int i = 0; i < PathParent.transform.childCount; i++)
		{
			Path[i] = PathParent.transform.GetChild(i).transform;
		}
		
		
		float ObPositionCoins = 5f;
		pathPercent = ObPositionCoins / 100;
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent);
		ObsticlePosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		pathLength = iTween.PathLength(Path);
		offset = (1.5f / pathLength);
		Quaternion rotation = Quaternion.Euler(0, 0, 90);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, ObsticlePosition, rotation, transform);
		// The remaining coins follow one frame after the first.
		yield return null;
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent + offset);
		CoinsdropPosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, CoinsdropPosition, rotation, transform);
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent + offset * 2);
		CoinsdropPosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, CoinsdropPosition, rotation, transform);
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent + offset * 3);
		CoinsdropPosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, CoinsdropPosition, rotation, transform);
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent + offset * 4);
		CoinsdropPosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, CoinsdropPosition, rotation, transform);
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent + offset * 5);
		CoinsdropPosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, CoinsdropPosition, rotation, transform);
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent + offset * 6);
		CoinsdropPosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, CoinsdropPosition, rotation, transform);
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent + offset * 7);
		CoinsdropPosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, CoinsdropPosition, rotation, transform);
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent + offset * 8);
		CoinsdropPosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, CoinsdropPosition, rotation, transform);
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent + offset * 9);
		CoinsdropPosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, CoinsdropPosition, rotation, transform);
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent + offset * 10);
		CoinsdropPosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, CoinsdropPosition, rotation, transform);
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent + offset * 11);
		CoinsdropPosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, CoinsdropPosition, rotation, transform);
		coordinateOnPath = iTween.PointOnPath(Path, pathPercent + offset * 12);
		CoinsdropPosition = coordinateOnPath + new Vector3(0, CoinsYHight, 0);
		PoolManager.Pools["Coins"].Spawn(Coin.transform, CoinsdropPosition, rotation, transform);
		// Stops any iTween tweens running on this road object.
		iTween.Stop(gameObject);
	}
	
	
	/// <summary>
	/// Returns the transform closest to point by squared distance, which ranks candidates the same
	/// way as true distance without a square root. Null or empty input returns null, and a single
	/// element is returned directly, in which case ClosestIndex is not updated. On ties the
	/// earliest element wins, because only a strictly smaller distance replaces the candidate.
	/// </summary>
	public virtual Transform FindNearest(Transform[] collection, Vector3 point)
	{
		if ((collection == null || collection.Length == 0)) 
		{
			return null;
		}
		else
		{
			if (collection.Length == 1) 
			{
				return collection[0];
			}
			else
			{
				Transform candidate = null;
				float distance = Mathf.Infinity;
				for (int i = 0; i < collection.Length; i++)
				{
					float curDistance = (collection[i].position - point).sqrMagnitude;
					if (!(curDistance >= distance)) 
					{
						candidate = collection[i];
						ClosestIndex = i;
						distance = curDistance;
					}
				}
				return candidate;
			}
		}
	}
	
	
	/// <summary>
	/// Editor gizmo drawing, run whenever gizmos are drawn: rebuilds the lane and coin arrays from
	/// the hierarchy, then draws lanes in red and coin lines in yellow. It also fills
	/// PathCoinsArray01 and PathCoinsArray02, which CoinsLine indexes. All five parents must be
	/// assigned, or every draw throws.
	/// </summary>
	public virtual void OnDrawGizmos()
	{
		PathArray01 = new Transform[Path01.transform.childCount];
		int i = 0;
		while (i < Path01.transform.childCount)
		{
			PathArray01[i] = Path01.transform.GetChild(i).transform;
			i++;
		}
		
		
		PathArray02 = new Transform[Path02.transform.childCount];
		i = 0;
		while (i < Path02.transform.childCount)
		{
			PathArray02[i] = Path02.transform.GetChild(i).transform;
			i++;
		}
		
		
		PathArray03 = new Transform[Path03.transform.childCount];
		i = 0;
		while (i < Path03.transform.childCount)
		{
			PathArray03[i] = Path03.transform.GetChild(i).transform;
			i++;
		}
		
		
		iTween.DrawPath(PathArray01, Color.red);
		iTween.DrawPath(PathArray02, Color.red);
		iTween.DrawPath(PathArray03, Color.red);
		PathCoinsArray01 = new Transform[PathCoins01.transform.childCount];
		i = 0;
		while (i < PathCoins01.transform.childCount)
		{
			PathCoinsArray01[i] = PathCoins01.transform.GetChild(i).transform;
			i++;
		}
		
		
		PathCoinsArray02 = new Transform[PathCoins02.transform.childCount];
		i = 0;
		while (i < PathCoins02.transform.childCount)
		{
			PathCoinsArray02[i] = PathCoins02.transform.GetChild(i).transform;
			i++;
		}
		
		
		iTween.DrawPath(PathCoinsArray01, Color.yellow);
		iTween.DrawPath(PathCoinsArray02, Color.yellow);
	}
	
	
	/// <summary>
	/// Staggered per-lane placement: stores a random CoinsPath of 1 to 3, then after a 0.2 s wait
	/// and two more 0.1 s waits runs CoinsPlacment on each lane that its DontPlaceCoins flag does
	/// not exclude.
	/// </summary>
	public virtual IEnumerator PlaceCoins()
	{
		CoinsPath = UnityEngine.Random.Range(1, 4);
		yield return new WaitForSeconds(0.2f);
		if (!DontPlaceCoinsPath01) 
		{
			CoinsPlacment(Path01);
		}
		yield return new WaitForSeconds(0.1f);
		if (!DontPlaceCoinsPath02) 
		{
			CoinsPlacment(Path02);
		}
		yield return new WaitForSeconds(0.1f);
		if (!DontPlaceCoinsPath03) 
		{
			CoinsPlacment(Path03);
		}
	}
	
	
	/// <summary>
	/// Computes placement values for one lane and leaves them in the shared fields without spawning
	/// anything. The offset is 0.9 divided by the path length, and the start fraction is an integer
	/// from 5 to 69 divided by 100, so 0.05 to 0.69.
	/// </summary>
	public virtual void CoinsPlacment(GameObject PathParent)
	{
		Path = new Transform[PathParent.transform.childCount];
		int i = 0;
		while (i < PathParent.transform.childCount)
		{
			Path[i] = PathParent.transform.GetChild(i).transform;
			i++;
		}
		
		
		pathLength = iTween.PathLength(Path);
		offset = (0.9f / pathLength);
		Quaternion rotation = Quaternion.Euler(0, 0, 90);
		pathPosition = UnityEngine.Random.Range(5, 70);
		pathPercent = pathPosition / 100;
	}
	
	
	public virtual void Main()
	{
	}
}
