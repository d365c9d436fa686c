/*
 * Follows the player's horizontal movement while the player is not dead. Scenery entering its
 * trigger is cleared: obstacles, platforms, clouds and portals are destroyed, and coin shapes
 * return to the pool.
 */
using UnityEngine;
 

public class GarbageCollector: MonoBehaviour {
	
	private PlayerLogic pLogic;

	float lastX = 0;

	void Start () {
		pLogic = GameObject.FindGameObjectWithTag (ObjectTag.Player).GetComponent<PlayerLogic> ();
	}

	void Update () {
		if (pLogic && pLogic.ObjState != ObjectState.DEAD) {
			// A lastX of 0 means no earlier reading, so the first frame only records it. Moving
			// from 100 to 105 shifts this object by +5.
			if (lastX != 0) {
				transform.position = new Vector2(transform.position.x + pLogic.transform.position.x - lastX, transform.position.y);
			}
			lastX = pLogic.transform.position.x;
		}
	}
	private void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == ObjectTag.GroundObstacle || col.gameObject.tag == ObjectTag.FlyObstacle || col.gameObject.tag == ObjectTag.Platform || col.gameObject.tag == ObjectTag.Cloud || col.gameObject.name.Contains(ObjectTag.Portal)){
			Destroy (col.gameObject);
		}
		if (col.gameObject.tag == ObjectTag.CoinShape) {
			PoolManager.Despawn(col.gameObject);
		}
	}
}
