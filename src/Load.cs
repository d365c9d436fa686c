/*
 * Plays an animated loading screen while the next stage scene loads in the background. Stage
 * starts an async load of "Stage" plus the number with activation held back, builds the screen's
 * objects through Action, and sets startLoad. FixedUpdate then fills a three-piece bar through the
 * Progress component added in Start, and walks Dido right until its Catch component flags the pig.
 * That starts CatchAnimation, which closes the black overlays and after 1.2 seconds lets the
 * loaded scene activate.
 */
using UnityEngine;
using System.Collections;

public class Load : MonoBehaviour {

	public static Load Instance;
	AsyncOperation async;
	
	/// <summary>
	/// Seconds the bar value t takes to climb from 0 to 10.5 in FixedUpdate.
	/// </summary>
	float time=3.0f;
	float overlayScale=10.0f;

	Progress Progress;
	GameObject Dido;
	GameObject Background;
	GameObject Pig;
	GameObject bar1;
	GameObject bar2;
	GameObject bar3;
	GameObject Loading;
	GameObject Black;
	GameObject Black2;
	GameObject Black3;
	GameObject Catch;

	float t;

	bool startLoad;
	bool ScaleScreen;

	public int stage;

	void Start () {

		Instance=this;
		Progress = gameObject.AddComponent<Progress>();
	}

	public void Stage(int stage){
		
		// A live object named Dido means a loading screen is already running, so a second call
		// does nothing; Action gives the spawned character that name.
		if(GameObject.Find("Dido")) return;
		
		this.stage = stage;
		GameObject.Find("Music").GetComponent<MusicEffect>().volume=0.0f;
		async=Application.LoadLevelAsync("Stage"+stage);
		SoundEffect.Instance.Enable=false;
		// Holds the finished load back from switching scenes until CatchAnimation sets this to
		// true.
		async.allowSceneActivation=false;
		Action(stage);
		startLoad=true;
		
	}
	
	void FixedUpdate(){
		
		if(Progress && startLoad){
			
			// Each step adds fixedDeltaTime*10.5/time: with time 3 and a 0.02 step that is 0.07,
			// so t reaches 10.5 in about 150 steps, and it may pass 10.5 by one step before the
			// else clamps it.
			if(t<=10.5f)t+=Time.fixedDeltaTime*10.5f/time;
			else t=10.5f;
			
			Progress.Action(bar1,bar2,bar3,t,10.5f,3f);
			
			if(Dido){
				
				// Catch flags isCatch when the Pig reaches Dido's trigger; until then Dido moves
				// right at 20 units per second in stage 1 and 55 in other stages.
				if(Dido.GetComponent<Catch>().isCatch) StartCoroutine(CatchAnimation());
				else
					if(stage!=1)Dido.transform.Translate(new Vector3(55,0,0)*Time.fixedDeltaTime);
					else Dido.transform.Translate(new Vector3(20,0,0)*Time.fixedDeltaTime);
			}

			if(ScaleScreen){
				
				if(overlayScale>0.5f){
					// At 9.5/1.2 per second the scale falls from 10 to 0.5 in 1.2 seconds,
					// matching the wait in CatchAnimation; Black2 stops shrinking at 2.
					overlayScale-=Time.fixedDeltaTime*9.5f/1.2f;
					Black.transform.localScale=new Vector3(overlayScale,overlayScale,1);
					if(overlayScale>2f)Black2.transform.localScale=new Vector3(overlayScale,overlayScale,1);
					else Black2.transform.localScale=new Vector3(2,2,1);
				}else {
					Black.transform.localScale=new Vector3(0.5f,0.5f,1);
					Black3.renderer.sortingOrder=9;
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns the screen objects relative to the camera. The names Dido and Pig matter because
	/// Stage, Catch and DisableTouch look objects up by them. In the TopEffects layer the Pig sorts
	/// at 6, Loading at 7 and Dido at 8.
	/// </summary>
	public void Action(int stage){
		
		Dido = Instantiate(Resources.Load("Prefabs/Load/Dido"+stage), posIn(0,0,0), Quaternion.identity) as GameObject;
		Dido.name="Dido";
		if(Dido.transform.childCount>0){
			for(int i=0; i<=Dido.transform.childCount-1; i++){
				Dido.transform.GetChild(i).GetComponent<MeshRenderer>().sortingLayerName="TopEffects";
				Dido.transform.GetChild(i).GetComponent<MeshRenderer>().sortingOrder=8;
			}
		}
		Background = Instantiate(Resources.Load("Prefabs/Load/Background"), ConfigPos(posIn(0,0,0),posIn(0,0,0),posIn(0,0,0),posIn(0,0,0)), Quaternion.identity) as GameObject;
		Background.transform.GetChild(1).transform.position=ConfigPos(posIn(0,0,0),posIn(0,67,0),posIn(0,67,0),posIn(0,40,0));
		Background.transform.GetChild(0).transform.position=ConfigPos(posIn(-5,-56,0),posIn(-3,-55,0),posIn(-3,-55,0),posIn(-3,-55,0));
		
		if(stage==1)Pig = Instantiate(Resources.Load("Prefabs/Load/Pig"), posIn(0,0,0), Quaternion.identity) as GameObject;
		else Pig = Instantiate(Resources.Load("Prefabs/Load/Pig2"), posIn(0,0,0), Quaternion.identity) as GameObject;
		
		Pig.name="Pig";
		Pig.GetComponentInChildren<MeshRenderer>().sortingLayerName="TopEffects";
		Pig.GetComponentInChildren<MeshRenderer>().sortingOrder=6;
		
		Loading = Instantiate(Resources.Load("Prefabs/Load/Loading"), posIn(65,-112,0), Quaternion.identity) as GameObject;
		Loading.GetComponentInChildren<MeshRenderer>().sortingLayerName="TopEffects";
		Loading.GetComponentInChildren<MeshRenderer>().sortingOrder=7;
		
		bar1 = Instantiate(Resources.Load("Prefabs/Load/bar1"), posIn(-128,-56,0), Quaternion.identity) as GameObject;
		bar2 = Instantiate(Resources.Load("Prefabs/Load/bar2"), posIn(-128,-56,0), Quaternion.identity) as GameObject;
		bar3 = Instantiate(Resources.Load("Prefabs/Load/bar3"), posIn(-128,-56,0), Quaternion.identity) as GameObject;
		Black = Instantiate(Resources.Load("Prefabs/Load/Black1"), posIn(50,65,0), Quaternion.identity) as GameObject;
		Black2 = Instantiate(Resources.Load("Prefabs/Load/Black2"), posIn(50,65,0), Quaternion.identity) as GameObject;
		Black3 = Instantiate(Resources.Load("Prefabs/Load/Black3"), posIn(50,65,0), Quaternion.identity) as GameObject;
	}
	
	Vector3 posIn(float x, float y, float z){
		
		return new Vector3(Camera.main.transform.position.x+x,Camera.main.transform.position.y+y,z);
		
	}

	IEnumerator CatchAnimation(){

		// Only stage 1 swaps Dido and Pig for a single Catch object; other stages keep both on
		// screen.
		if(stage==1){
			Destroy(Dido);
			Destroy(Pig);
			Catch = Instantiate(Resources.Load("Prefabs/Load/Catch"), posIn(10,0,0), Quaternion.identity) as GameObject;
			Catch.transform.position=posIn(10,0,0);
			Catch.renderer.sortingLayerName="TopEffects";
			Catch.renderer.sortingOrder=8;
		}
		Black.renderer.sortingOrder=9;
		Black2.renderer.sortingOrder=9;
		ScaleScreen=true;
		yield return new WaitForSeconds(1.2f);
		// After the 1.2 second shrink Black3 gets a higher order than the 9 given to Black and
		// Black2, and only then may the new scene activate.
		Black3.renderer.sortingOrder=10;
		SoundEffect.Instance.Enable=true;
		async.allowSceneActivation=true;
	}

	void EnableDisable(GameObject what, bool activate){
		what.SetActive(activate);
	}

	void DestroyObj(){
		Destroy(Dido);
		Destroy(Pig);
	}
	Vector3 ConfigPos(Vector3 stage1, Vector3 stage2, Vector3 stage3, Vector3 stage4 ){
		if(stage==1)return stage1;
		if(stage==2)return stage2;
		if(stage==3)return stage3;
		return stage4;
	}
}

public class Progress : MonoBehaviour {


	public bool finish;

	/// <summary>
	/// MinScaleX is the fill value t and MaxScaleX its full value. bar2 and bar3 are placed edge to
	/// edge right of bar1 using renderer widths. Then bar1 and bar3 scale with the value up to 1
	/// while bar2 stretches to it. The increment below is local, so only the caller's t advances
	/// the bar.
	/// </summary>
	public void Action(GameObject obj1, GameObject obj2, GameObject obj3, float MinScaleX, float MaxScaleX, float time){
		
		if(MinScaleX<1)obj1.transform.position=new Vector3(Pos(obj1).x,Pos(obj1).y,Pos(obj1).z);
		obj2.transform.position=new Vector3(Pos(obj1).x+SizeX(obj1)/2+SizeX(obj2)/2,Pos(obj1).y,Pos(obj1).z);
		obj3.transform.position=new Vector3(Pos(obj2).x+SizeX(obj2)/2+SizeX(obj3)/2,Pos(obj1).y,Pos(obj1).z);
		
		if(MinScaleX<MaxScaleX){
			MinScaleX+=Time.fixedDeltaTime/10;
			if(MinScaleX<1){
				obj1.transform.localScale=new Vector3(MinScaleX,1.1f,1);
				obj3.transform.localScale=new Vector3(MinScaleX,1.1f,1);
			}else {
				obj1.transform.localScale=new Vector3(1,1.1f,1);
				obj3.transform.localScale=new Vector3(1,1.1f,1);
			}
			obj2.transform.localScale=new Vector3(MinScaleX,1.1f,1);
		}else {
			obj2.transform.localScale=new Vector3(MaxScaleX,1.1f,1);
			finish=true;
		}
		
	}
	
	float SizeX(GameObject obj){
		
		return obj.renderer.bounds.size.x;
		
	}
	Vector3 Pos(GameObject obj){
		
		return obj.transform.position;
		
	}
}
