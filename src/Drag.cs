/*
 * Scrolls an object vertically by mouse drag and lets it coast briefly after release. On press it
 * records the pointer and the object's position. While held, y follows the pointer's vertical
 * travel once the pointer has moved touchSlop, clamped between topBorder and bottomBorder. On
 * release it takes the drag's average vertical speed, and for 0.25 s moves from endPos under the
 * constant deceleration a. Local x is pinned at 100 whenever it moves.
 */
using UnityEngine;

public class Drag : MonoBehaviour {
	private float touchSlop = 2f;
	public float topBorder;
	public float bottomBorder;
	
	private bool beginDrag;
	private bool endDrag;
	
	private Vector2 beginPos;
	
	private Vector2 beginDragPos;
	
	GameObject guiText;
	GameObject camera;

	Vector3 endPos;

	float startTime;

	Vector2 s;
	Vector2 v;
	Vector2 a;
	float t;

	float passedTime;
	bool flingable;

	private BoxCollider2D collider;

	// Use this for initialization
	void Start () {
		guiText = GameObject.Find("GUI Text");
		camera = GameObject.Find("Main Camera");
		collider = GameObject.Find("achievements_bg").GetComponent<BoxCollider2D>();
	}
		
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			beginDrag 	= true;
			endDrag 	= false;
			beginPos 	= transform.position;
			
			beginDragPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);

			startTime = Time.time;
		}

		if (Input.GetMouseButtonUp(0)) {
			beginDrag = false;
			endDrag = true;

			endPos = this.transform.position;

			t = Time.time - startTime;

			// Average speed over the whole drag, e.g. 150 pixels in 0.5 s gives v.y = 300 per
			// second.
			v = new Vector2(0f, (Input.mousePosition.y - beginDragPos.y)/t);

			a = new Vector2(0f, -200);

			s = v * t;
		
			float dy = Input.mousePosition.y - beginDragPos.y;
			float dx = Input.mousePosition.x - beginDragPos.x;

			// A fling needs the pointer to move at least touchSlop along either axis.
			if(Mathf.Abs(dx) < touchSlop && Mathf.Abs(dy) < touchSlop){
				flingable = false;				
			} else {
				flingable = true;
			}
		}
		
		if (beginDrag) {
			float dy = Input.mousePosition.y - beginDragPos.y;
			float dx = Input.mousePosition.x - beginDragPos.x;

			// The same rule applies, so the list stays put until the pointer moves touchSlop.
			if(Mathf.Abs(dx) < touchSlop && Mathf.Abs(dy) < touchSlop){
				return;
			}

			// The clamp below treats bottomBorder as the upper bound and topBorder as the lower,
			// so bottomBorder must be the larger value.
			float newY = beginPos.y + dy;

			// move upward using y because GUI Camera attribute set to Y up 
			if (newY >= bottomBorder) {
				newY = bottomBorder;
			} else if (newY <= topBorder) {
				newY = topBorder;
			}
			
			this.transform.localPosition = new Vector3(100, newY, transform.localPosition.z);
		}

		if (flingable) {
			passedTime += Time.deltaTime;
			// Example with v.y = 300 and a.y = -200: at passedTime 0.1 the speed is 280, so newY =
			// endPos.y + 28.
			Vector2 v = new Vector2(0f, this.v.y + a.y * passedTime); 
			float newY = endPos.y + v.y * passedTime;
			if (newY >= bottomBorder)
			{
				newY = bottomBorder;
			}
			else if (newY <= topBorder)
			{
				newY = topBorder;
			} 
			this.transform.localPosition = new Vector3(100, newY, transform.localPosition.z);
			if (passedTime >= 0.25f)
			{
				flingable = false;
				passedTime = 0;
			}
		}
	}

	public void scrollToTop(){
		transform.position = new Vector3(transform.position.x, topBorder, transform.position.z);
	}

	public void maintainXPosition() {
		transform.localPosition = new Vector3(100, transform.localPosition.y, transform.localPosition.z);
	}

	/// <summary>
	/// Checks only x, against the width of the achievements_bg collider centred on this object's x;
	/// y is not tested.
	/// </summary>
	public bool touchInside(Vector2 touchPos) {
		float x_min = transform.position.x - collider.size.x / 2f;
		float x_max = transform.position.x + collider.size.x / 2f;

		if(touchPos.x < x_min || touchPos.x > x_max) {
			return false;
		}

		return true;
	}
}
