/*
 * Picks the combo counter's sprite on each physics step: a combo n from 2 to 13 shows sprite[n -
 * 2], 14 and above show sprite[12], and 1 or less clears the sprite. sprite needs 13 entries, or
 * indexing throws once combo reaches a slot that is not there.
 */
using UnityEngine;

public class Combo : MonoBehaviour {
	public Sprite[] sprite;
	private SpriteRenderer render;
	public int combo;

	// Use this for initialization
	void Start () {
		render = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Example: combo 5 passes only the combo == 5 test and shows sprite[3].
		if (combo > 1) {
		    if (combo == 2) {
			    render.sprite = sprite[0];
		    }
		    
		    if(combo == 3) {
			    render.sprite = sprite[1];
		    }
		    
		    if(combo == 4) {
			    render.sprite = sprite[2];
		    }
		    
		    if(combo == 5) {
			    render.sprite = sprite[3];
		    }
		    
		    if(combo == 6) {
			    render.sprite = sprite[4];		
		    }

		    if (combo == 7) {
			    render.sprite = sprite[5];
		    }

		    if (combo == 8) {
			    render.sprite = sprite[6];
		    }

		    if (combo == 9) {
			    render.sprite = sprite[7];
		    }

		    if (combo == 10) {
			    render.sprite = sprite[8];
		    }

		    if (combo == 11) {
			    render.sprite = sprite[9];
		    }

		    if (combo == 12) {
			    render.sprite = sprite[10];
		    }

		    if (combo == 13) {
			    render.sprite = sprite[11];
		    }

		    if (combo >= 14) {
			    render.sprite = sprite[12];
		    }

		} else {
			render.sprite = null;
		}

	}
}
