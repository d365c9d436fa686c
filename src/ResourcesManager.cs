/*
 * Holds four power-up item prefabs, loading them from Resources in Awake.
 */
using UnityEngine;

public class ResourcesManager : Singleton<ResourcesManager>{

	public GameObject Speedup;
	public GameObject Magnet;
	public GameObject Shield;
	public GameObject DoubleCoin;

	void Awake () {
		// Only Speedup is checked, so assigning it in the Inspector skips all four loads.
		if(Speedup == null){
			Speedup = (GameObject)Resources.Load("Prefabs/Item/SpeedUp");	
			Magnet = (GameObject)Resources.Load("Prefabs/Item/Magnet");	
			Shield = (GameObject)Resources.Load("Prefabs/Item/Shield");	
			DoubleCoin = (GameObject)Resources.Load("Prefabs/Item/DoubleCoin");	
		}
	}
}
