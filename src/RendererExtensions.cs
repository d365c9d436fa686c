using UnityEngine;

public static class RendererExtensions {
	/// <summary>
	/// Whether the renderer's bounds overlap what the orthographic camera shows.
	/// </summary>
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera) {
		Bounds bounds = renderer.bounds;
		Vector3 center = camera.transform.position;
		float halfHeight = camera.orthographicSize;
		float halfWidth = halfHeight * camera.aspect;
		return bounds.max.x >= center.x - halfWidth && bounds.min.x <= center.x + halfWidth
			&& bounds.max.y >= center.y - halfHeight && bounds.min.y <= center.y + halfHeight;
	}
}
