/*
 * Ramps a Spine skeleton's alpha linearly from srcOpacity to dstOpacity over duration, using
 * scaled frame time and writing skeleton.a every Update. The defaults fade from 1 to 0 over 0.7 s.
 */
using UnityEngine;
using Spine;
//不要用这个，spine本身就有alpha属性
public class SkeletonFade : MonoBehaviour {
	private Skeleton skeleton;
	private float alpha;
	private Color color;
	
	private float dstOpacity;

	private float time = 0.0f;
	private float realtime = 0.0f;
	private float lastime;

	private float srcOpacity = 1;
	private float duration = 0.7f;
	
	
	void Start () {
		this.skeleton = this.gameObject.GetComponent<SkeletonAnimation> ().skeleton;
		lastime = Time.realtimeSinceStartup;
	}
	
	void Update () {
		// Frames are skipped while the object has no Renderer.
		if (this.GetComponent<Renderer>() == null) {
			return;
		}
		time += Time.deltaTime;
		if (time < duration) {
			if (dstOpacity > srcOpacity) {
				this.alpha = srcOpacity + time / duration * (dstOpacity - srcOpacity);
			} else if (dstOpacity < srcOpacity) {
				// With the defaults at time 0.35, alpha = 1 - 0.35 / 0.7 * 1 = 0.5.
				this.alpha = srcOpacity - time / duration * (srcOpacity - dstOpacity);
			}
		} else {
			this.alpha = dstOpacity;
		}
		skeleton.a = alpha;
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
	/// True once the ramp has reached dstOpacity; resetTime starts it again.
	/// </summary>
	public bool isCompleted() {
		return time >= duration;
	}
}
