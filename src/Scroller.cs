using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Scroller : MonoBehaviour {

	public bool isLinkedToCamera = false;
	public bool isLooping = false;
	private List<Transform> backgroundPart;

	/// <summary>
	/// Units per second along direction; the defaults move left at 5 per second.
	/// </summary>
	public Vector2 speed = new Vector2(5, 5);
	public Vector2 direction = new Vector2(-1, 0);

	private bool isRunning = true;
	/// <summary>
	/// Child order is fixed once here, so children added later are never recycled.
	/// </summary>
	void Start() {
		// Get all the children of the layer with a renderer
		backgroundPart = new List<Transform>();

		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);

			// Add only the visible children
			if (child.renderer != null)
			{
				backgroundPart.Add(child);
			}       
		}

		// Sort by position.
		// Note: Get the children from left to right.
		// We would need to add a few conditions to handle
		// all the possible scrolling directions.
		backgroundPart = backgroundPart.OrderBy(
			t => t.position.x
			).ToList();
	}

	// Update is called once per frame
	void FixedUpdate () {
		// StageStarter toggles this. A halted layer also stops moving a linked camera.
		if (!IsRunning)
			return;
		// Movement
		Vector3 movement = new Vector3(speed.x * direction.x, speed.y * direction.y, 0);
		movement *= Time.deltaTime;
		// Translate works in the layer's local axes.
		transform.Translate(movement);

		// Move the camera
		if (isLinkedToCamera)
		{
			// The camera moves by the same amount, keeping this layer still relative to the view.
			Camera.main.transform.Translate(movement);
		}

		// Loop
		if (isLooping)
		{
			// Get the first object.
			// The list is ordered from left (x position) to right.
			Transform firstChild = backgroundPart.FirstOrDefault();

			if (firstChild != null)
			{
				// Check if the child is already (partly) before the camera.
				// We test the position first because the IsVisibleFrom
				// method is a bit heavier to execute.
				if (firstChild.position.x < Camera.main.transform.position.x)
				{
					// If the child is already on the left of the camera,
					// we test if it's completely outside and needs to be
					// recycled.
					if (!firstChild.renderer.IsVisibleFrom(Camera.main))
					{
						// Get the last child position.
						Transform lastChild = backgroundPart.LastOrDefault();

						// The new position is the last child's position plus its full width, so
						// children must sit edge to edge with matching pivots. A last child at x
						// 20 that is 10 wide sends the recycled one to x 30.
						Vector3 lastPosition = lastChild.transform.position;
						Vector3 lastChildSize = (lastChild.renderer.bounds.max - lastChild.renderer.bounds.min);

						// Set the position of the recyled one to be AFTER
						// the last child.
						// Note: Only work for horizontal scrolling currently.
						firstChild.position = new Vector3(lastPosition.x + lastChildSize.x,
						                                  firstChild.position.y,
						                                  firstChild.position.z);
						// Set the recycled child to the last position
						// of the backgroundPart list.
						backgroundPart.Remove(firstChild);
						// Moving it to the end keeps the list ordered left to right for the next
						// check.
						backgroundPart.Add(firstChild);
					}
				}
			}
		}
	}

	public bool IsRunning {
		get {
			return isRunning;
		}

		set {
			isRunning = value;
		}
	}
}
