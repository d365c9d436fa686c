/*
 * Draws a string from a sprite sheet as one child GameObject per character. init loads every asset
 * at Resources path fontTexture once per instance and maps characters to glyph indexes. create
 * places each glyph left to right, advancing by the sprite's own texture width times scaleFactor.
 * align then shifts this object so the text is centred on the position it had at Start. recreate
 * destroys the earlier children before building again, so repeated calls neither stack glyphs nor
 * drift.
 */
using UnityEngine;
using System.Collections.Generic;

public class Font : MonoBehaviour {

	public string content;
	public int orderInLayer;	
	public string fontTexture;
	public float scaleFactor = 1f;

	/// <summary>
	/// Keyed by character code; upper and lower case forms of a letter share one glyph and the same
	/// widths.
	/// </summary>
	protected Dictionary<int, Char> map;
	/// <summary>
	/// The sprites of this instance's fontTexture.
	/// </summary>
	protected Object[] myTextures;
	/// <summary>
	/// Captured once in Start and used by align as the centre, so every rebuild is centred on the
	/// same point.
	/// </summary>
	protected Vector3 originalPos;
	
	private float height = 41f;
	
	private float offsetY = 11f;
	
	private float spaceWidth = 11f;
	private float visualHeight = 20f;

	protected List<GameObject> charObjects = new List<GameObject>();


	protected class Char {
		public int texture;
		public float width;
		public float visualWidth;
		public float offsetX;
		
		public Char(int texture, float width, float visualWidth, float offsetX){
			this.texture = texture;
			this.width = width;
			this.visualWidth = visualWidth;
			this.offsetX = offsetX;
		}
	}

	// Use this for initialization
	void Start () {
		originalPos = this.transform.localPosition;
		init();
		create (content);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	protected void create(string content){
		char[] chars = content.ToCharArray();
		float charOffsetX = 0;
		foreach (char c in chars) {
			// A space creates no object and only advances the offset by spaceWidth times
			// scaleFactor.
			if(c.Equals(' ')){
				charOffsetX += spaceWidth * scaleFactor;
				continue;
			}

			Char ch;
			// Characters missing from the map are logged and skipped without advancing the offset.
			if(!map.TryGetValue(c, out ch) || ch == null){
				Debug.LogError("Unexpected character: "+c);
				continue;
			}

			GameObject hud = new GameObject();
			charObjects.Add(hud);

			SpriteRenderer sr = hud.AddComponent<SpriteRenderer>();

			// Glyph index n is read from myTextures[n + 1], one slot past the index stored in the
			// map.
			Sprite s = (Sprite)myTextures[ch.texture+1];
			sr.sprite = s;
			sr.sortingOrder = orderInLayer;

			hud.transform.parent = this.transform;
			hud.transform.localPosition = new Vector2(charOffsetX, 0);
			hud.transform.localScale = new Vector3(scaleFactor, scaleFactor, 0);

			charOffsetX += s.textureRect.width * scaleFactor;
		}
		
		align(charOffsetX);
	}

	public void recreate(string content){
		foreach (GameObject hud in charObjects) {
			Destroy(hud);
		}
		charObjects.Clear();

		create (content);
	}

	private void align(float width){
		// Example: text 60 wide places this object 30 to the left of originalPos.
		this.transform.localPosition = originalPos + new Vector3(-width/2f, 0, 0);
	}
	
	/// <summary>
	/// Virtual, so a subclass can supply its own map and textures.
	/// </summary>
	protected virtual void init(){

		// map and myTextures are per instance, loaded when the map is built.
		if (map == null) {
			myTextures = Resources.LoadAll (fontTexture);
			map = new Dictionary<int, Char>();
			
			put('0', 26, 17f, 17f, 5f);
			put('1', 27, 16f, 16f, 5f);
			put('2', 28, 21f, 21f, 5f);
			put('3', 29, 18f, 18f, 5f);
			put('4', 30, 22f, 22f, 5f);
			put('5', 31, 18f, 18f, 5f);
			put('6', 32, 17f, 17f, 5f);
			put('7', 33, 20f, 20f, 5f);
			put('8', 34, 18f, 18f, 5f);
			put('9', 35, 17f, 17f, 5f);
			put('A', 0, 26f, 17f, 5f);
			put('a', 0, 26f, 17f, 5f);
			put('B', 1, 21f, 19f, 5f);
			put('b', 1, 21f, 19f, 5f);
			put('C', 2, 23f, 16f, 5f);
			put('c', 2, 23f, 16f, 5f);
			put('D', 3, 21f, 19f, 5f);
			put('d', 3, 21f, 19f, 5f);
			put('E', 4, 18f, 16f, 5f);
			put('e', 4, 18f, 16f, 5f);
			put('F', 5, 18f, 18f, 5f);
			put('f', 5, 18f, 18f, 5f);
			put('G', 6, 20f, 20f, 5f);
			put('g', 6, 20f, 20f, 5f);
			put('H', 7, 18f, 18f, 5f);
			put('h', 7, 18f, 18f, 5f);
			put('I', 8, 8f, 8f, 5f);
			put('i', 8, 8f, 8f, 5f);
			put('J', 9, 11f, 11f, 5f);
			put('j', 9, 11f, 11f, 5f);
			put('K', 10, 17f, 17f, 5f);
			put('k', 10, 17f, 17f, 5f);
			put('L', 11, 11f, 11f, 5f);
			put('l', 11, 11f, 11f, 5f);
			put('M', 12, 26f, 26f, 5f);
			put('m', 12, 26f, 26f, 5f);
			put('N', 13, 18f, 18f, 5f);
			put('n', 13, 18f, 18f, 5f);
			put('O', 14, 18f, 18f, 5f);
			put('o', 14, 18f, 18f, 5f);
			put('P', 15, 19f, 19f, 5f);
			put('p', 15, 19f, 19f, 5f);
			put('Q', 16, 19f, 19f, 5f);
			put('q', 16, 19f, 19f, 5f);
			put('R', 17, 15f, 15f, 5f);
			put('r', 17, 15f, 15f, 5f);
			put('S', 18, 17f, 17f, 5f);
			put('s', 18, 17f, 17f, 5f);
			put('T', 19, 13f, 13f, 5f);
			put('t', 19, 13f, 13f, 5f);
			put('U', 20, 19f, 19f, 5f);
			put('u', 20, 19f, 19f, 5f);
			put('V', 21, 17f, 17f, 5f);
			put('v', 21, 17f, 17f, 5f);
			put('W', 22, 27f, 27f, 5f);
			put('w', 22, 27f, 27f, 5f);
			put('X', 23, 18f, 18f, 5f);
			put('x', 23, 18f, 18f, 5f);
			put('Y', 24, 18f, 18f, 5f);
			put('y', 24, 18f, 18f, 5f);
			put('Z', 25, 16f, 16f, 5f);
			put('z', 25, 16f, 16f, 5f);
			put('.', 36, 9f, 9f, 3f);
			put('/', 37, 23f, 23f, 3f);
			put('=', 38, 23f, 23f, 3f);
			put('%', 40, 23f, 23f, 3f);
			put('+', 41, 23f, 23f, 3f);
			put('-', 42, 23f, 23f, 3f);
		}
	}
	
	protected void put(char myChar, int texture, float width, float visualWidth, float offsetX){
		Char c = new Char(texture, width, visualWidth, offsetX);
		// Dictionary.Add throws on a repeated key, so each character may be put only once.
		map.Add(myChar, c);
	}
}
