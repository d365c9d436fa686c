/*
 * A push button with disabled, normal and pressed looks. While not disabled, Update raycasts from
 * the main camera at the mouse each frame and raises Clicks when press and release both hit this
 * object. It shows the pressed sprite only while the button is held and the pointer is on the
 * object it was pressed on. In the disabled state input is skipped entirely, so only normalize or
 * setState brings it back.
 */
using UnityEngine;

public class ButtonState : MonoBehaviour {
	public enum State {
		DISABLED,
		NORMAL,
		PRESSED,
	} 

	protected State state = State.NORMAL;
	
	public Sprite disabled;
	public Sprite normal;
	public Sprite pressed;
	
	protected SpriteRenderer renderer;
	
	public delegate void OnClicked(GameObject gameObject);
	public event OnClicked Clicks;
	bool buttonDown;
	Transform mouseDownButton;

	// Use this for initialization
	void Start () {
		renderer = this.gameObject.GetComponent<SpriteRenderer>();

		if (pressed) {
			// Rebuilds the pressed sprite from the same texture area with a centred pivot and 0.8
			// pixels per unit, replacing the pivot and scale of the sprite assigned in the
			// inspector.
			pressed = Sprite.Create(pressed.texture, new Rect(pressed.textureRect), new Vector2(0.5f, 0.5f), 0.8f);
		}
	}
	
    // Update is called once per frame
    void Update () {
		if (renderer == null) {
			return;
		}

		if (state != State.DISABLED) {

			Transform mouseOverButton = null;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if (Input.GetMouseButtonDown(0))
			{
				buttonDown = true;
				// A press that hits nothing forgets the last pressed button.
				mouseDownButton = null;
				if(Physics.Raycast(ray, out hitInfo, Mathf.Infinity))
				{
					mouseDownButton = hitInfo.transform;
				}
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				buttonDown = false;
				if(Physics.Raycast(ray, out hitInfo, Mathf.Infinity))
				{
					mouseOverButton = hitInfo.transform;
					if(Clicks != null 
					   && mouseOverButton == this.transform
					   && mouseOverButton == mouseDownButton) 
					{
						Clicks(this.gameObject);
					}
				}
			} 
			
			// Hover is raycast again on every frame, not only on press or release.
			if(Physics.Raycast(ray, out hitInfo, Mathf.Infinity))
			{
				mouseOverButton = hitInfo.transform;
			}
			
			if (mouseOverButton != null) {
				// Sliding off while held shows normal, and sliding back on shows pressed again,
				// since mouseDownButton is kept until the next press.
				if(mouseOverButton == mouseDownButton && mouseOverButton == this.transform) {
					if(buttonDown){
						state = State.PRESSED;
					} else {
						state = State.NORMAL;
					}
				} else {
					state = State.NORMAL;
				}
			} else {
				state = State.NORMAL;				
			}
		}

		render();
    }

	protected virtual void render(){
		switch (state) {
		case State.DISABLED:
			this.renderer.sprite = disabled;
			break;
		case State.NORMAL:
			this.renderer.sprite = normal;
			break;
		case State.PRESSED:
			this.renderer.sprite = pressed;
			break;
		}
	}
	
	public void normalize(){
		state = State.NORMAL;
	}

	public void disable(){
		state = State.DISABLED;
	}

	public void setState(State state){
		this.state = state;
	}
}
