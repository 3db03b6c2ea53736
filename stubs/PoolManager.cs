// Stand-in for PoolManager, the pooling asset: a pool per name, made on first use, that reuses
// despawned instances of a prefab before it makes new ones.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static SpawnPoolsDict Pools = new SpawnPoolsDict ();
}

public class SpawnPoolsDict
{
	Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool> ();

	/// <summary>
	/// A name not seen before makes an empty pool here, while in PoolManager a pool has to be
	/// created first, by a SpawnPool in the scene or PoolManager.Pools.Create.
	/// </summary>
	public SpawnPool this [string name] {
		get {
			if (!pools.ContainsKey (name))
				pools [name] = new SpawnPool ();
			return pools [name];
		}
	}

	public void Clear ()
	{
		pools.Clear ();
	}
}

public class SpawnPool
{
	List<KeyValuePair<Transform, Transform>> despawned = new List<KeyValuePair<Transform, Transform>> ();
	Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform> ();

	public Transform Spawn (Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
	{
		int i = despawned.FindIndex (d => d.Key == prefab);
		Transform instance;
		if (i < 0) {
			instance = ((GameObject)Object.Instantiate (prefab.gameObject, pos, rot)).transform;
			prefabOf [instance] = prefab;
			instance.parent = parent;
			return instance;
		}
		instance = despawned [i].Value;
		despawned.RemoveAt (i);
		instance.parent = parent;
		instance.position = pos;
		instance.rotation = rot;
		instance.gameObject.SetActive (true);
		return instance;
	}

	public void Despawn (Transform instance, Transform parent)
	{
		if (!instance.gameObject.activeSelf)
			return;
		instance.gameObject.SetActive (false);
		instance.parent = parent;
		despawned.Add (new KeyValuePair<Transform, Transform> (prefabOf [instance], instance));
	}
}
