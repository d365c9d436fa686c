/*
 * Turns a left click or Space press into a raycast from the main camera through the mouse
 * position; a hit on an object tagged as GUI or diamond pack plays the button sound and sends
 * GUImanager a touch down, and the next release sends a touch up for that same object.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

	Ray ray;
	RaycastHit hit;
	Transform button;
	PlayerLogic plogic;

	// Use this for initialization
	void Start () {
		plogic = GameObject.FindWithTag(ObjectTag.Player).GetComponent<PlayerLogic>();
	}
	
	// Update is called once per frame
	void Update () {
		GetClicks();
	}

	void GetClicks(){
		if (Input.GetMouseButtonDown(0) || Input.GetKeyDown (KeyCode.Space)) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			
			if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
				if (hit.transform.tag == ObjectTag.Gui || hit.transform.tag == ObjectTag.DiamondPack) {
					button = hit.transform;
					SoundEffect.Instance.ButtonSound();
					GUImanager.Instance.TouchDown(button);
				}else{
					button = null;
				}
			}else{
				button = null;
			}
		}
		else if (Input.GetMouseButtonUp(0) || Input.GetKeyUp (KeyCode.Space)) {
			if (button != null){
				GUImanager.Instance.TouchUp(button);
			}
		}
	}
}
