using UnityEngine;
using System.Collections;

/// <summary>
/// Tweens that callers run with StartCoroutine; each one ends exactly at its target.
/// </summary>
public class Util {
	/// <summary>
	/// Moves the local position to (x, y) in a straight line, keeping z.
	/// </summary>
	public static IEnumerator Move(Transform transform, float x, float y, float seconds) {
		Vector3 from = transform.localPosition;
		Vector3 to = new Vector3(x, y, from.z);
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			transform.localPosition = Vector3.Lerp(from, to, t / seconds);
			yield return null;
		}
		transform.localPosition = to;
	}

	/// <summary>
	/// Fades the alpha of the renderer's material colour.
	/// </summary>
	public static IEnumerator fade(float from, float to, float seconds, Renderer renderer) {
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			setAlpha(renderer, Mathf.Lerp(from, to, t / seconds));
			yield return null;
		}
		setAlpha(renderer, to);
	}

	static void setAlpha(Renderer renderer, float alpha) {
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
	}

	/// <summary>
	/// Uniform scale to the target, fast at first and slowing down at the end.
	/// </summary>
	public static IEnumerator swingOutScale(float to, float seconds, Transform transform) {
		return scale(to, seconds, transform, p => 1 - (1 - p) * (1 - p));
	}

	/// <summary>
	/// Uniform scale to the target, slow at first and speeding up at the end.
	/// </summary>
	public static IEnumerator swingInScale(float to, float seconds, Transform transform) {
		return scale(to, seconds, transform, p => p * p);
	}

	public static IEnumerator linearScale(float to, float seconds, Transform transform) {
		return scale(to, seconds, transform, p => p);
	}

	static IEnumerator scale(float to, float seconds, Transform transform, System.Func<float, float> ease) {
		float from = transform.localScale.x;
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			float s = from + (to - from) * ease(t / seconds);
			transform.localScale = new Vector3(s, s, s);
			yield return null;
		}
		transform.localScale = new Vector3(to, to, to);
	}

	/// <summary>
	/// Jolts the main camera by up to magnitude each frame, then takes the jolt back.
	/// </summary>
	public static IEnumerator shakeCamera(float seconds, float magnitude) {
		Transform camera = Camera.main.transform;
		Vector3 offset = Vector3.zero;
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			Vector3 next = new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0);
			camera.position += next - offset;
			offset = next;
			yield return null;
		}
		camera.position -= offset;
	}
}
