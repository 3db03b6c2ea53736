/*
 * Spawns single obstacle prefabs from their pools onto the first road of a fresh scene and drives
 * their coroutines and frames directly, checking pooling, random placement, the fence's random
 * second part, the falling tree's effects and the animal's walk. Every test goes through Spawn, so
 * each starts a new scene, and each pool name doubles as the name of the RoadInfo field that holds
 * the prefab.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// An obstacle's own behaviour (ObsticleTrigger).
public class ObstacleTests
{
	static ObsticleTrigger Spawn (string pool, out RoadInfo road)
	{
		PathManagerMy pm = Play.Start ();
		pm.OnPath = false;
		road = Play.Road (pm, 0);
		// The prefab is read by reflection from the public RoadInfo field named like the pool, so
		// "Rock" gives road.Rock; a pool name with no such field fails here.
		var prefab = (GameObject)typeof(RoadInfo).GetField (pool).GetValue (road);
		// Placed 20 units along z, under the road, and returned as its ObsticleTrigger.
		return PoolManager.Pools [pool].Spawn (prefab.transform, new Vector3 (0, 0, 20), Quaternion.identity, road.transform).GetComponent<ObsticleTrigger> ();
	}

	[Fact]
	public void UnspawnedObstacleGoesToTheDespawnParentAndIsReused ()
	{
		ObsticleTrigger rock = Spawn ("Rock", out RoadInfo road);
		// About a second of frames first, so the obstacle has found its DespawnParent.
		Play.Seconds (1.1f);
		Assert.Equal ("DespawnParent", rock.DespawnParent.name);
		rock.Unspawn ();
		Assert.False (rock.gameObject.activeSelf);
		Assert.Same (rock.DespawnParent, rock.transform.parent);
		// The pool hands back the very instance just unspawned instead of making a new one.
		Assert.Same (rock.transform, PoolManager.Pools ["Rock"].Spawn (road.Rock.transform, Vector3.zero, Quaternion.identity, road.transform));
		// A fixed obstacle ignores Unspawn; UnspawnObstical removes it, and not in the same frame
		// but within the next three.
		rock.FixedObsticle = true;
		rock.Unspawn ();
		Assert.True (rock.gameObject.activeSelf);
		rock.UnspawnObstical ();
		Assert.True (rock.gameObject.activeSelf);
		Play.Seconds (0.05f);
		Assert.False (rock.gameObject.activeSelf);
	}

	[Fact]
	public void RandomSpawnMovesToOneOfThePoints ()
	{
		ObsticleTrigger rock = Spawn ("Rock", out RoadInfo road);
		// The coroutine picks one of the first three children of PositionsParent02, and the
		// obstacle stands on it within 0.6 seconds.
		rock.StartCoroutine (rock.RandomSpawn (road.PositionsParent02));
		Play.Seconds (0.6f);
		Assert.Contains (rock.Position, Enumerable.Range (0, 3).Select (road.PositionsParent02.transform.GetChild));
		Play.Near (rock.Position.position, rock.transform.position);
	}

	[Fact]
	public void FenceShowsItsSecondPartHalfTheTime ()
	{
		ObsticleTrigger fence = Spawn ("Fence", out RoadInfo road);
		// Each off-and-on cycle rolls Fence02 again; 20 cycles must give both outcomes, so at even
		// chances the test fails about 2 in 2^20 runs, roughly twice in a million.
		var shown = Enumerable.Range (0, 20).Select (i => {
			fence.gameObject.SetActive (false);
			fence.gameObject.SetActive (true);
			return fence.Fence02.activeSelf;
		}).ToArray ();
		Assert.Contains (true, shown);
		Assert.Contains (false, shown);
	}

	[Fact]
	public void FallingTreeFallsThenRaisesDustAndSounds ()
	{
		ObsticleTrigger tree = Spawn ("TreeFall", out RoadInfo road);
		Play.Seconds (0.05f);
		Assert.False (tree.ParticlesLeaves.activeSelf || tree.AnimationMesh.GetComponent<Animation> ().IsPlaying ("TreeStump14"));
		// The animation is already playing when this call returns, since StartCoroutine runs the
		// coroutine up to its first wait at once.
		tree.StartCoroutine (tree.FallTreeAnimation ());
		Assert.True (tree.AnimationMesh.GetComponent<Animation> ().IsPlaying ("TreeStump14"));
		Play.Seconds (0.9f);
		// Leaves and dust appear within 0.9 seconds of the fall, with the tree's sound playing.
		Assert.True (tree.ParticlesLeaves.activeSelf && tree.ParticlesDust.activeSelf);
		Assert.True (tree.GetComponent<AudioSource> ().isPlaying);
		tree.gameObject.SetActive (false);
		// Disabling and enabling hides the leaves again, so a reused tree starts without them.
		tree.gameObject.SetActive (true);
		Assert.False (tree.ParticlesLeaves.activeSelf);
	}

	[Fact]
	public void AnimalWalksAcrossStopsWhenHitThenGoesOnAndRests ()
	{
		ObsticleTrigger animal = Spawn ("Animal", out RoadInfo road);
		Animation animation = animal.AnimationMesh.GetComponent<Animation> ();
		Play.Seconds (0.05f);
		Assert.True (animation.IsPlaying ("idle1_"));
		animal.AnimalAnimation ();
		Assert.True (animation.IsPlaying ("walk_"));
		Play.Seconds (2);
		float x = animal.transform.localPosition.x;
		// Two seconds of walking take it to a local x between -3 and -2.
		Assert.InRange (x, -3, -2);
		animal.StartCoroutine (animal.AnimalAnimationStop ());
		Assert.True (animation.IsPlaying ("getHit_"));
		Play.Seconds (0.5f);
		// Being hit holds the animal still for at least half a second.
		Assert.Equal (x, animal.transform.localPosition.x);
		Play.Seconds (2.6f);
		// It then walks on and stops at local x = -5 (to three decimals), and a second later it is
		// idle.
		Assert.Equal (-5, animal.transform.localPosition.x, 3);
		Assert.True (animation.IsPlaying ("walk_"));
		Play.Seconds (1);
		Assert.True (animation.IsPlaying ("idle1_"));
		// Turned to face +x, the same walk ends at x = 5, so the direction follows the animal's
		// rotation.
		animal.transform.localEulerAngles = new Vector3 (0, 90, 0);
		animal.AnimalAnimation ();
		Play.Seconds (4.1f);
		Assert.Equal (5, animal.transform.localPosition.x, 3);
	}
}
