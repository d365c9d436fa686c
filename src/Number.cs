/*
 * Draws the value in point as a row of digit sprites: this object shows the ones digit and five
 * spawned children show tens through hundred-thousands. Start loads the Basic prefab and spawns
 * the children, each Size units left of the one before and sharing this object's sorting layer and
 * order. While isdraw is set, every physics step splits point into digits and gives each renderer
 * the matching sprite from pics, which must hold the ten digit sprites at indices 0 to 9.
 */
using UnityEngine;

public class Number : MonoBehaviour {
	
	GameObject[] obj;
	GameObject basic;
	
	public float Size;
	public Sprite[] pics;
	
	[HideInInspector]
	public float point;
	
	public bool isdraw;
	
	void Start () {
	
		obj = new GameObject[5];
		basic = Resources.Load("Prefabs/Basic") as GameObject;
		
		InstanceObj();
	}
	
	void FixedUpdate () {
		if(isdraw){
			RenderNumber();
		}
	}
	
	/// <summary>
	/// Maps a digit to pics at the same index; a value outside 0 to 9 matches no case and leaves
	/// the current sprite as it was.
	/// </summary>
	void RenderSprite(SpriteRenderer render, int number){
		switch(number){
		case 0:	
			render.sprite = pics[0];
			break;
		case 1:	
			render.sprite = pics[1];
			break;
		case 2:	
			render.sprite = pics[2];
			break;
		case 3:	
			render.sprite = pics[3];
			break;
		case 4:	
			render.sprite = pics[4];
			break;
		case 5:	
			render.sprite = pics[5];
			break;
		case 6:				
			render.sprite = pics[6];
			break;
		case 7:				
			render.sprite = pics[7];
			break;
		case 8:				
			render.sprite = pics[8];
			break;
		case 9:				
			render.sprite = pics[9];
			break;
		}
	}
	
	/// <summary>
	/// Splits point into decimal digits; for point 12345, hundredThousands is 0, tenThousands 1,
	/// thousands 2, hundreds 3, tens 4 and ones 5. Anything from 100000 up ends up in
	/// hundredThousands alone, so it can exceed 9 and draw nothing.
	/// </summary>
	void RenderNumber(){
		// The int casts drop any fraction: for point 12.9 tens is 1 and ones is (int)2.9, so 12 is
		// drawn.
		int hundredThousands = (int) (point / 100000);
		int	tenThousands=(int) (point - hundredThousands * 100000)/10000;
		int thousands=(int) (point - hundredThousands * 100000 - tenThousands * 10000)/1000;
		int hundreds=(int) (point - hundredThousands * 100000 - tenThousands * 10000 - thousands * 1000)/100;
		int tens=(int) (point - hundredThousands * 100000 - tenThousands * 10000 - thousands * 1000 - hundreds * 100)/10;
		int ones=(int) (point - hundredThousands * 100000 - tenThousands * 10000 - thousands * 1000 - hundreds *100 - tens * 10);

		RenderSprite(getRender (gameObject), ones);
		// A higher digit is drawn only once the number reaches it or the digit is nonzero; for
		// point 47 obj[1] and up are skipped and keep the sprite they already had, from the prefab
		// or an earlier larger value, since this method never clears one.
		if (point >= 100 || (point < 100 && tens > 0)) {
			RenderSprite(getRender(obj[0]), tens);
		}
		if (point >= 1000 || (point < 1000 && hundreds > 0)) {
			RenderSprite(getRender(obj[1]), hundreds);
		}
		if (point >= 10000 || (point < 10000 && thousands > 0)) {
			RenderSprite(getRender(obj[2]), thousands);
		}
		if (point >= 10000 || (point < 100000 && tenThousands > 0)) {
			RenderSprite(getRender(obj[3]), tenThousands);
		}
		if (point >= 100000) {
			RenderSprite(getRender(obj[4]), hundredThousands);
		}

	}
	
	//memanggil gameObject sesuai dengan type dan menentukan spawnpoint
	protected GameObject addGameObject(GameObject type, Vector3 pos, Quaternion qua){
		return Instantiate(type, pos, qua) as GameObject;
	}

	SpriteRenderer getRender(GameObject gameobj){
		return gameobj.GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Offsets along negative x by Size, so chaining each child from the previous one lays the
	/// digits out right to left.
	/// </summary>
	Vector3 pos(Transform transform){
		return new Vector3(transform.position.x - Size, transform.position.y, transform.position.z);
	}

	void InstanceObj(){
		obj[0] = addGameObject(basic, pos (transform), Quaternion.identity);
		// Copying the sorting layer and order draws each digit at the same depth as the ones
		// digit.
		obj[0].renderer.sortingLayerName = transform.renderer.sortingLayerName;
		obj[0].renderer.sortingOrder = transform.renderer.sortingOrder;
		obj[0].transform.parent = transform;
		
		obj[1] = addGameObject(basic, pos (obj[0].transform), Quaternion.identity);
		obj[1].renderer.sortingLayerName = transform.renderer.sortingLayerName;
		obj[1].renderer.sortingOrder = transform.renderer.sortingOrder;
		obj[1].transform.parent = transform;
		
		obj[2] = addGameObject(basic, pos (obj[1].transform), Quaternion.identity);
		obj[2].renderer.sortingLayerName = transform.renderer.sortingLayerName;
		obj[2].renderer.sortingOrder = transform.renderer.sortingOrder;
		obj[2].transform.parent = transform;
		
		obj[3] = addGameObject(basic, pos (obj[2].transform), Quaternion.identity);
		obj[3].renderer.sortingLayerName = transform.renderer.sortingLayerName;
		obj[3].renderer.sortingOrder = transform.renderer.sortingOrder;
		obj[3].transform.parent = transform;
		
		obj[4] = addGameObject(basic, pos (obj[3].transform), Quaternion.identity);
		obj[4].renderer.sortingLayerName = transform.renderer.sortingLayerName;
		obj[4].renderer.sortingOrder = transform.renderer.sortingOrder;
		obj[4].transform.parent = transform;
	}
}
