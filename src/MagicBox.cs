using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pick-up box that gives a random power-up from indices 0 Magnet, 1 SpeedUp, 2 Shield, 3
/// DoubleCoin.
/// </summary>
public class MagicBox : MonoBehaviour {
	
	private int powerUp;
	private GameManager gmr;
	private PlayerLogic pLogic;
	
	private static GameObject Speedup;     
	private static GameObject Magnet;
	private static GameObject Shield;
	private static GameObject DoubleCoin;
	
	private List<int> list;
	
	// Use this for initialization
	private void Start () {
		gmr = GameObject.FindWithTag(ObjectTag.GameManager).GetComponent<GameManager>();
		pLogic = GameObject.FindWithTag(ObjectTag.Player).GetComponent<PlayerLogic>();
		
		// The prefabs are static and loaded once for all boxes.
		if(Speedup == null) {
			Speedup = Singleton<ResourcesManager>.Instance.Speedup;
			Magnet = Singleton<ResourcesManager>.Instance.Magnet;
			Shield = Singleton<ResourcesManager>.Instance.Shield;
			DoubleCoin = Singleton<ResourcesManager>.Instance.DoubleCoin;
		}
		
		list = new List<int> ();
		for (int i=0; i<=3; i ++) {
			list.Add (i);
		}
		
		
		rigidbody.useGravity = false;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// Boxes vanish during speed-up.
		if (pLogic.SpeedUp) {
			PoolManager.Despawn (this.gameObject);
		}
		
	}
	
	void OnTriggerStay(Collider other){
		if(!gmr || gmr.getGameState() == GameManager.END) {
			return;
		}
		
		
		// Power-ups the player already has are taken out of the pool; SpeedUp (1) is never
		// removed, so the list is never empty. The list starts whole at each touch, as a box that
		// comes back from the pool must offer every power-up again.
		list = new List<int> { 0, 1, 2, 3 };
		if (pLogic.Magnet) {
			list.Remove(0);	
		}
		if (pLogic.Shield != 0) {
			list.Remove(2);
		}
		if (pLogic.DoubleCoin) {
			list.Remove(3);
		}
		// The roll happens on every stay, even when the collider is not the player.
		powerUp = list [Random.Range (0, list.Count)];
		
		if(other.tag == ObjectTag.PlayerCoinCollider || other.tag == ObjectTag.Player) {
			SoundEffect.Instance.PickItemSound();
			PoolManager.Despawn(this.gameObject);						
			if(powerUp == 1) {
				GameObject clone = Instantiate (Speedup, transform.position, Quaternion.identity) as GameObject;
				clone.name = "SpeedUp"; 
			}
			if(powerUp == 0) {
				GameObject clone = Instantiate (Magnet, transform.position, Quaternion.identity) as GameObject;
				clone.name = "Magnet"; 
			}
			if(powerUp == 2) {
				GameObject clone = Instantiate (Shield, transform.position, Quaternion.identity) as GameObject;
				clone.name = "Shield"; 
			}
			if(powerUp == 3) {
				GameObject clone = Instantiate (DoubleCoin, transform.position, Quaternion.identity) as GameObject;
				clone.name = "DoubleCoin";
			}
		} 
		else if(other.name != "Shield" && other.name != "SpeedUp" 
			&& other.name != "Magnet" && other.name != "DoubleCoin")
		{
			// A box overlapping anything else that is not a power-up is pushed 10 units ahead.
			transform.position += new Vector3(10, 0, 0);
		} 
		if(other.name == "GarbageCollector") {
			PoolManager.Despawn(this.gameObject);
		}
	}
}
