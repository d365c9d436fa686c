/*
 * Sets isCatch when an object named Pig enters this trigger.
 */
using UnityEngine;

public class Catch : MonoBehaviour {

	public bool isCatch;
	void OnTriggerEnter(Collider col){

		if(col.gameObject.name=="Pig"){
			isCatch=true;
		}
	}
}
