/*
 * Slides the object toward posEnd, read as an offset from the camera at Start, then eases its x
 * back to the starting x and sets startEffect.
 */
using UnityEngine;
using System.Collections;

public class Move : MonoBehaviour {

	public Vector3 posEnd=new Vector3();
	public bool startEffect;
	private Vector3 posTrans =new Vector3();
	private Vector3 posStart =new Vector3();

	private bool start;

	void Start () {
	
		posTrans=new Vector3(Camera.main.transform.position.x+posEnd.x,Camera.main.transform.position.y+posEnd.y,posEnd.z);
		posStart=new Vector3(transform.position.x,transform.position.y,posEnd.z);
	}
	
	// Update is called once per frame
	void Update () {
	
		// Starts a new coroutine every frame, each moving the object 10% of the remaining
		// distance; start flips once the first one has waited a second.
		StartCoroutine (Action ());
		
	}

	IEnumerator Action(){

		if(!start){
			transform.position=Vector3.Lerp(transform.position, posTrans,0.1f);
			yield return new WaitForSeconds(1.0f);
			start=true;
		}else{
			transform.position=Vector3.Lerp(transform.position, new Vector3(posStart.x,transform.position.y,transform.position.z),0.1f);
			yield return new WaitForSeconds(0.1f);
			startEffect=true;
		}
	}
}
