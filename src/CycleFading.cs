/*
 * Loops a SpriteRenderer's alpha down from maxOpacity to minOpacity over fadeOutDuration, then
 * back up over fadeInDuration, keeping the RGB captured in Start.
 */
using UnityEngine;

public class CycleFading : MonoBehaviour {
	
	public float maxOpacity = 1.0f;
	public float minOpacity = 0.2f;
	public float fadeInDuration = 0.35f;
	public float fadeOutDuration = 1.0f;
	
	private SpriteRenderer renderer;
	private float alpha;
	private Color color;
	private float time = 0.0f;
	
	
	void Start () {
		this.renderer = this.gameObject.GetComponent<SpriteRenderer>();
		if (renderer != null) {
			color = renderer.color;
		}
		renderer.color = new Color (color.r, color.g, color.b, alpha);
	}
	
	void Update () {
	}
	
	void FixedUpdate () {
		if (this.renderer == null) {
			return;
		}
		float interval = fadeInDuration + fadeOutDuration;
		time += Time.deltaTime;
		// Wraps time into one cycle, which is 1.35 s with the defaults.
		if (time >= interval) {
			time %= interval;
		}
		if (time < fadeOutDuration) {
			// Fade-out half: at time 0.5 with the defaults, alpha is 0.4 and the drawn opacity is
			// 1 - 0.4 = 0.6.
			alpha = time / fadeOutDuration * (maxOpacity - minOpacity);
			renderer.color = new Color(color.r, color.g, color.b, maxOpacity - alpha);
		} else {
			// Fade-in half, measured up from minOpacity: at time 1.175, 0.175 / 0.35 * 0.8 = 0.4,
			// drawn as 0.6.
			alpha = (time - fadeOutDuration) / fadeInDuration * (maxOpacity - minOpacity);
			renderer.color = new Color(color.r, color.g, color.b, alpha + minOpacity);
		}
	}
	
	public void setMaxOpacity(float maxOpacity) {
		this.maxOpacity = maxOpacity;
	}
}
