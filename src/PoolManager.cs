using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses objects made from "Prefabs/" + name: a despawned one is switched back on instead of a new
/// one being made.
/// </summary>
public class PoolManager {
	private static Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

	public static GameObject Spawn(string name) {
		List<GameObject> pool;
		if (!pools.TryGetValue(name, out pool)) {
			pool = new List<GameObject>();
			pools[name] = pool;
		}
		// Objects destroyed by a scene load are gone from the pool.
		pool.RemoveAll(go => go == null);

		foreach (GameObject go in pool) {
			if (!go.activeSelf) {
				activate(go.transform);
				return go;
			}
		}

		GameObject created = (GameObject)Object.Instantiate(Resources.Load("Prefabs/" + name));
		pool.Add(created);
		return created;
	}

	public static void Despawn(GameObject go) {
		go.SetActive(false);
	}

	/// <summary>
	/// Children switched off while in use (picked coins) come back as the prefab has them.
	/// </summary>
	private static void activate(Transform transform) {
		transform.gameObject.SetActive(true);
		for (int i = 0; i < transform.childCount; i++) {
			activate(transform.GetChild(i));
		}
	}
}
