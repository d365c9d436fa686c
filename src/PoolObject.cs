using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled object that returns itself to the pool.
/// </summary>
public class PoolObject : MonoBehaviour {
	public void DespawnAfterSeconds(float seconds) {
		StartCoroutine(despawnAfter(seconds));
	}

	IEnumerator despawnAfter(float seconds) {
		yield return new WaitForSeconds(seconds);
		PoolManager.Despawn(gameObject);
	}
}
