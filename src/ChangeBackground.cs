/*
 * Each frame, shows the first sprite from level 2 onward and, when disable is set, hides the
 * renderer on level 3.
 */
using UnityEngine;

public class ChangeBackground : MonoBehaviour {

	private GameManager gmr;
	public Sprite[] sprite;
	SpriteRenderer render;
	public bool disable = false;
	// Use this for initialization
	void Start () {
		gmr = GameObject.FindWithTag (ObjectTag.GameManager).GetComponent<GameManager> (); 
		render = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// This check runs every frame, so the sprite is reassigned each frame while the level
		// stays at 2 or more.
		if(gmr.curLevel >= 2)
		{
			render.sprite = sprite[0];
		}
		if (disable) {
			if(gmr.curLevel == 3){
				render.enabled = false;
			}
		}
	}
}
