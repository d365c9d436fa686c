using UnityEngine;

/// <summary>
/// Picks the background sprite from the stage of the Load object; stages 1 to 4 map to indices 0 to
/// 3, and any other stage keeps the default sprite.
/// </summary>
public class ChangeSprite : MonoBehaviour {

	Load load;
	public Sprite[] sprite;
	SpriteRenderer render;

	// Use this for initialization
	void Start () {

		load=GameObject.Find("Load").GetComponent<Load>();
		render=GetComponent<SpriteRenderer>();

		switch(load.stage){
		
		case 1: render.sprite=sprite[0]; break;
		case 2: render.sprite=sprite[1]; break;
		case 3: render.sprite=sprite[2]; break;
		case 4: render.sprite=sprite[3]; break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
