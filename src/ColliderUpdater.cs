/*
 * Each frame moves the BoxCollider's center onto a named Spine bone's world position plus fixed
 * offsets, skipping frames when either one was not found in Start.
 */
using UnityEngine;
using Spine;

public class ColliderUpdater : MonoBehaviour {

	public string boneName;
	public float offsetX;
	public float offsetY;
	private BoxCollider collider;
	private Bone bone;

	// Use this for initialization
	void Start () {
		this.collider = this.GetComponent<BoxCollider> ();
		this.bone = this.GetComponent<SkeletonAnimation> ().skeleton.FindBone (this.boneName);
	}
	
	// Update is called once per frame
	void Update () {
		if (this.collider == null || this.bone == null) {
			return;
		}
		// A bone at (3, 5) with offsets (1, -2) gives a center of (4, 3, 0).
		this.collider.center = new Vector2 (this.bone.worldX + this.offsetX, this.bone.worldY + this.offsetY);
	}
}
