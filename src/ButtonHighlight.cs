/*
 * Acts as a toggle button driven by the left mouse button and a 3D physics raycast from the main
 * camera. Update remembers which transform the press hit. On a release over this same object it
 * raises Clicks, then flips state and raises Highlights or Unhighlights. render runs at the end of
 * every Update and copies state to the sprite. So highlight, unhighlight and setState, which raise
 * no events, show on the next frame.
 */
using UnityEngine;

public class ButtonHighlight : MonoBehaviour {
	public enum State {
		HIGHLIGHTED,
		UNHIGHLIGHTED,
	} 

	public Sprite highlighted;
	public Sprite unhighlighted;

	private State state;
	/// <summary>
	/// Stays null when the object has no SpriteRenderer; Update then returns at once, so the button
	/// neither reacts to input nor renders.
	/// </summary>
	protected SpriteRenderer renderer;

	public delegate void OnClicked(GameObject gameObject);
	public event OnClicked Clicks;

	public delegate void OnHighlighted(GameObject gameObject);
	public event OnHighlighted Highlights;

	public delegate void OnUnhighlighted(GameObject gameObject);
	public event OnUnhighlighted Unhighlights;

	bool buttonDown;
	/// <summary>
	/// Transform hit by the latest press, kept until the next press and compared against the
	/// transform hit at release.
	/// </summary>
	Transform mouseDownButton;


	// Use this for initialization
	void Start () {
		renderer = this.gameObject.GetComponent<SpriteRenderer>();

		state = State.UNHIGHLIGHTED;
	}
	
	// Update is called once per frame
	void Update () {
		if (renderer == null) {
			return;
		}

        Transform mouseOverButton = null;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        if (Input.GetMouseButtonDown(0)) {
            buttonDown = true;
            // A press that hits nothing forgets the last pressed button.
            mouseDownButton = null;
            if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity)) {
				mouseDownButton = hitInfo.transform;
            }
        }
        if (Input.GetMouseButtonUp(0)) {
			buttonDown = false;
			if(Physics.Raycast(ray, out hitInfo, Mathf.Infinity)) {
				mouseOverButton = hitInfo.transform;
				// A click counts only if press and release both hit this button.
				if(mouseOverButton == this.transform && mouseOverButton == mouseDownButton) {
					if(Clicks != null) {
						Clicks(this.gameObject);
					}

					// Clicks fires before the toggle, so a Clicks handler that calls isHighlighted
					// still sees the old state.
					if(state == State.HIGHLIGHTED){
						state = State.UNHIGHLIGHTED;
						if(Unhighlights != null){
							Unhighlights(this.gameObject);
						}
					} else {
						state = State.HIGHLIGHTED;
						if(Highlights != null){
							Highlights(this.gameObject);
						}
					}
				}
			}
		} 
		render();
    }

	protected virtual void render(){
		switch (state) {
		case State.HIGHLIGHTED:
			this.renderer.sprite = highlighted;
			break;
		case State.UNHIGHLIGHTED:
			this.renderer.sprite = unhighlighted;
			break;
		}
	}

	public void highlight(){
		state = State.HIGHLIGHTED;
	}

	public void unhighlight(){
		state = State.UNHIGHLIGHTED;
	}

	public void setState(State state){
		this.state = state;
	}

	public bool isHighlighted(){
		return state == State.HIGHLIGHTED;
	}
}
