/*
 * Ramps a SpriteRenderer's alpha linearly from srcOpacity to dstOpacity over duration. Time is
 * measured in real time, so Time.timeScale does not affect the ramp. Callers set the three values,
 * may restart the ramp with resetTime and poll isCompleted.
 */
using UnityEngine;
 
public class Fade : MonoBehaviour {
	private SpriteRenderer renderer;
	private float alpha;
	private Color color;
	private float time = 0.0f;
	private float realtime = 0.0f;
	private float lastime;

	private float dstOpacity = 0.5f;
	private float srcOpacity = 0.5f;
	private float duration = 1.0f;
	
	
	void Start () {
		this.renderer = this.gameObject.GetComponent<SpriteRenderer>();
		if (renderer != null) {
			color = renderer.color;
			renderer.color = new Color (color.r, color.g, color.b, srcOpacity);
		}
		// Baseline for the real-time delta that Update adds to time each frame.
		lastime = Time.realtimeSinceStartup;
	}
	
	void Update () {
		if (this.renderer == null) {
			return;
		}
		realtime = Time.realtimeSinceStartup - lastime;
		lastime = Time.realtimeSinceStartup;
		time += realtime;
		// Alpha ramps from srcOpacity to dstOpacity, and is dstOpacity once duration has passed.
		if (time < duration) {
			if (dstOpacity > srcOpacity) {
				// With src 0, dst 1, duration 2 and time 0.5, alpha is 0.25.
				alpha = srcOpacity + time / duration * (dstOpacity - srcOpacity);
			} else if (dstOpacity < srcOpacity) {
				// With src 1, dst 0, duration 2 and time 0.5, alpha is 0.75.
				alpha = srcOpacity - time / duration * (srcOpacity - dstOpacity);
			}
		} else {
			alpha = dstOpacity;
		}
		renderer.color = new Color(color.r, color.g, color.b, alpha);
	}

	public void setDstOpacity(float dstOpacity) {
		this.dstOpacity = dstOpacity;
	}

	public void setSrcOpacity(float srcOpacity) {
		this.srcOpacity = srcOpacity;
	}

	public void setDuration(float duration) {
		this.duration = duration;
	}
	
	public void resetTime() {
		this.time = 0;
	}
	
	/// <summary>
	/// True once the full duration has elapsed and alpha is held at dstOpacity.
	/// </summary>
	public bool isCompleted() {
		return time >= duration;
	}
}
