using UnityEngine;

/// <summary>
/// Eases the object to the position it is sent to.
/// </summary>
public class SmoothDamp : MonoBehaviour {
	public float smoothTime = 0.15f;

	private Vector3 target;
	private Vector3 velocity;

	void Awake() {
		target = transform.position;
	}

	public void moveTo(Vector3 position) {
		target = position;
	}

	void Update() {
		transform.position = Vector3.SmoothDamp(transform.position, target, ref velocity, smoothTime);
	}
}
