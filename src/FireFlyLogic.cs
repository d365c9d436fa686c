/*
 * Makes a firefly trail a target Entity with jitter. The constructor randomizes the smoothing,
 * offsets and wobble rate for each instance, and Update eases the firefly each frame toward a
 * point offset ahead of and above the target.
 */
using UnityEngine;

public class FireFlyLogic : Entity
{
	private Entity target;
	private float smoothTime = 1.4f;
	private float xOffset = 220f;
	private float yOffset = 100f;
	private float step = 150f;

	public FireFlyLogic () 
	{
		// Each value is drawn from a range around its default; smoothTime, for example, ends up
		// between 1.4 and 7.
		smoothTime = Random.Range(smoothTime, smoothTime*5f);
		xOffset = Random.Range(xOffset, xOffset*1.5f);
		yOffset = Random.Range(yOffset / 1.5f, yOffset*1.5f);
		step = Random.Range(step / 2f, step*1.5f);
	}
	
	void Start () 
	{
	}

	void Update () 
	{
		if (target) {
			Vector3 v = new Vector3();

			// The offset is a random base of a quarter to a half of xOffset, plus a small sine
			// wobble scaled by deltaTime.
			float offsetX = Random.Range(xOffset / 4f, xOffset/2f) * Mathf.Sin(Time.frameCount * step / 360) * Time.deltaTime + Random.Range(xOffset/ 4f, xOffset/2f);
			float offsetY = Random.Range(yOffset / 4f, yOffset/2f) * Mathf.Sin(Time.frameCount * step / 360) * Time.deltaTime + Random.Range(yOffset/ 4f, yOffset/2f);

			// x is nudged forward before the lerp. With no target set, the firefly stays where it
			// is.
			v.x = Mathf.Lerp(transform.position.x + Random.Range(xOffset / 2f, xOffset) * Time.deltaTime, target.transform.position.x + offsetX, Time.deltaTime * smoothTime);
			v.y = Mathf.Lerp(transform.position.y, target.transform.position.y + offsetY, Time.deltaTime * smoothTime);
			v.z = transform.position.z;

			transform.position = v;
		}
	}

	public void setTarget(Entity target)
	{
		this.target = target;
	}
}
