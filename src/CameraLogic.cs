/*
 * Each LateUpdate places the camera at a fixed x offset from its target, keeping its own y and z;
 * with no target set it stays where it is.
 */
using UnityEngine;

public class CameraLogic : MonoBehaviour {
	
	public float trackSpeed = 25;
	public float viewRange = 2;
	Transform target;

	public void setTarget(Transform t){
		this.target = t;
		if(t != null) {
			this.transform.position = new Vector3(t.position.x, 0, this.transform.position.z);
		}
	}
	
	 
	void LateUpdate () {
		if(target){
			float x = incrementTowards(this.transform.position.x, target.position.x, viewRange);
			float y = this.transform.position.y;
			this.transform.position = new Vector3(x, y, this.transform.position.z);
		}
	}
	
	/// <summary>
	/// Gives dest plus a, so a target at x 10 with viewRange 2 puts the camera at x 12.
	/// </summary>
	float incrementTowards(float cur, float dest, float a){
		return dest + a;
	}
}
