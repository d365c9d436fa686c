/*
 * Disables any entering collider unless its object is named Dido or Pig.
 */
using UnityEngine;

public class DisableTouch : MonoBehaviour {

	void OnTriggerEnter(Collider col){

		if(col.name!="Dido" && col.name!="Pig"){
			col.enabled=false;
		}
	}
}
