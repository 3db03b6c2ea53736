/*
 * Reuses roads of one template: SpawnPrefab takes the oldest unspawned road if there is one, or
 * else clones the template under this object, then places and activates it. UnspawnPrefab
 * deactivates a road and queues it for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// one per road index: spawns its road and keeps the unspawned ones for reuse
[System.Serializable]
public class CentralController : MonoBehaviour
{
	public GameObject Road;
	public List<GameObject> UnspawnedRoads = new List<GameObject> ();

	public virtual IEnumerator SpawnPrefab (Vector3 position, Quaternion rotation)
	{
		bool NewRoad = UnspawnedRoads.Count == 0;
		GameObject road;
		if (NewRoad) {
			road = (GameObject)Instantiate (Road, position, rotation);
			road.transform.parent = transform;
		} else {
			road = UnspawnedRoads [0];
			UnspawnedRoads.RemoveAt (0);
			road.transform.position = position;
			road.transform.rotation = rotation;
		}
		RoadInfo roadInfo = road.GetComponent<RoadInfo> ();
		roadInfo.ccRoad = this;
		road.SetActive (true);
		// Only a fresh clone gets the three setup calls; a reused road keeps the state they gave
		// it before.
		if (NewRoad) {
			roadInfo.StartSettings ();
			roadInfo.GetLastWaypoints ();
			roadInfo.StoreFirstWaypoints ();
		}
		yield break;
	}

	public virtual void UnspawnPrefab (GameObject road)
	{
		road.SetActive (false);
		UnspawnedRoads.Add (road);
	}
}
