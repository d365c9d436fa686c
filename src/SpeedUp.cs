/*
 * Gives the player a temporary speed boost with speed and duration read from DataMgr. Action calls
 * startSpeedUp each frame once StartEff is set and, outside stages 1 and 2, once a platform is
 * known. For timeEffect seconds Power writes the boost into index 2 of the run and jump speed
 * arrays on the player or the current platform. Normal then blinks the sprite and lowers the speed
 * over timefade seconds. After that it restores the Default render layer, clears
 * playerLogic.SpeedUp and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class SpeedUp : Item {
	[HideInInspector]
	public float speed;
	[HideInInspector]
	public float timeEffect;
	float timespeed;
	float timespeed2;
	float runspeed;
	float jumpspeed;
	bool show;
	public float timefade=2.0f;
	bool isfade;
	bool isgetSpeed;
	string LayerDefault=string.Empty;
	int OrderDefault;
	bool start;
	float deltaspeed;

	protected override void OnStart(){	
		
		speed =Singleton<DataMgr>.Instance.uData.Speed;
		timeEffect = Singleton<DataMgr>.Instance.uData.SpeedDuration;
		// Stages 1 and 2 capture base speeds here; other stages wait in startSpeedUp until a
		// platform exists, since their run speed lives on the platform.
		if(gmr.curStage==1 || gmr.curStage==2) getSpeed();
		playerLogic.SpeedUp=true;		
		playerLogic.WaitTime=0.5f;


	}

	protected override void Action () {
		
		base.Action ();
		if (!StartEff) return;

		if(black!=null)black.transform.position=new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y,0);

		if(gmr.curStage==1 || gmr.curStage==2){

			start=true;

		}else{
			if(platform!=null)
				start=true;
		}
		if(start) startSpeedUp ();
	}

	protected override void Position(){
		
		if(gmr.curStage!=4) transform.position=new Vector3(playerLogic.transform.position.x+20,playerLogic.transform.position.y-20,playerLogic.transform.position.z);
		else  transform.position=new Vector3(playerLogic.transform.position.x+40,playerLogic.transform.position.y-50,playerLogic.transform.position.z);
	
	}

	void Power(){

		setSpeedPlayer(speed,false);
		Render ("GUI",5);

	}
	void Normal(){

		timespeed2+=Time.deltaTime;
		if(timespeed2<=timefade){

			if(!isfade){
			FadeOut(timefade/2);
			isfade=true;
			}
			StartCoroutine(Fade());
			// The speed drops by deltaspeed every half timefade: with speed 30, base run speed 20
			// and timefade 2 it falls 10 per second and reaches 20 after one second.
			speed-=deltaspeed*Time.deltaTime/timefade/0.5f;
			setSpeedPlayer(speed,true);

		}else{
			Render ("Default",0);
			playerLogic.SpeedUp=false;
			Destroy(gameObject);
		}

	}
	IEnumerator Fade(){
		
		if(!show){
			render.enabled=false;
			
			yield return new WaitForSeconds(0.1f);
			show=true;
		}else{
			render.enabled=true;
			yield return new WaitForSeconds(0.1f);
			show=false;
		}
	}

	void EnableCollider(bool boolean){
		
		GameObject[] o =GameObject.FindGameObjectsWithTag(ObjectTag.Platform);
		for (int i = 0; i <= o.Length-1; i++) {
			if(!o[i].GetComponent<PlatformLogic>().pLogic){
				o[i].collider.enabled=boolean;	
			}
		}
	}

	void Render(string layer, int order){
		
		playerLogic.renderer.sortingLayerName=layer;
		playerLogic.renderer.sortingOrder=order;
		if(platform!=null){
			platform.renderer.sortingLayerName=layer;
			platform.renderer.sortingOrder=order;
			if(platform.tag==ObjectTag.FlyPlatform && platform.GetChild(0)){
				platform.GetChild(0).renderer.sortingLayerName=layer;
				platform.GetChild(0).renderer.sortingOrder=order;
			}
		}
	}

	void getSpeed(){
		
		isgetSpeed=true;

		LayerDefault="Default";
		OrderDefault=0;

		// Base run speed comes from the current Platform or FlyPlatform for this level when one is
		// set, otherwise from the player; deltaspeed is the gap the fade removes.
		if(platform!=null){
			if(platform.tag==ObjectTag.Platform || platform.tag==ObjectTag.FlyPlatform){
				if(platform.tag==ObjectTag.Platform) runspeed=platform.GetComponent<PlatformLogic>().runSpeed[gmr.curLevel-1];
				else runspeed=platform.GetComponent<FlyPlatformLogic>().runSpeed[gmr.curLevel-1];

				jumpspeed=playerLogic.jumpSpeed[gmr.curLevel-1];

			}
		}else{
			runspeed=playerLogic.runSpeed[gmr.curLevel-1];
			jumpspeed=playerLogic.jumpSpeed[gmr.curLevel-1];
		}
		deltaspeed=speed-runspeed;

		SoundEffect.Instance.SpeedUp();
	}

	void startSpeedUp(){

		if(!isgetSpeed) getSpeed();
		timespeed+=Time.fixedDeltaTime;
		
		if(playerLogic.CollisionPortal){
			WaitPortal+=Time.fixedDeltaTime;
			if(WaitPortal<=0.5f){
				StartCoroutine(Fade());
			}else{
				Destroy(gameObject);
			}
		}

			if(timespeed<=timeEffect){
				
				Power();
			}else{
				Normal();
			}
		

	}

	void setSpeedPlayer(float speed, bool power){

		playerLogic.renderer.sortingLayerName="GUI";
		if(gmr.curStage==1 || gmr.curStage==2){

			if(power){
				// While boosting, the boost is written only when the current value exceeds the
				// captured base; otherwise the base is written back.
				if(playerLogic.runSpeed[2]>runspeed) playerLogic.runSpeed[2]=speed;
				else playerLogic.runSpeed[2]=runspeed;

				if(playerLogic.jumpSpeed[2]>jumpspeed) playerLogic.jumpSpeed[2]=speed;
				else playerLogic.jumpSpeed[2]=jumpspeed;

			}else{
				playerLogic.runSpeed[2]=speed;
				playerLogic.jumpSpeed[2]=speed;

			}

		}else{

			// Outside stages 1 and 2 the run speed is changed on the platform the player stands
			// on, while jump speed stays on the player.
			if(platform!=null){
				if(platform.tag==ObjectTag.Platform){
					PlatformLogic pLogic=platform.GetComponent<PlatformLogic>();
					if(power){
						if(pLogic.runSpeed[2]>runspeed)pLogic.runSpeed[2]=speed;
						else pLogic.runSpeed[2]=runspeed;
					}else{

						pLogic.runSpeed[2]=speed;

					}
				}

				if(platform.tag==ObjectTag.FlyPlatform){
					FlyPlatformLogic fLogic=platform.GetComponent<FlyPlatformLogic>();
					if(power){
						if(fLogic.runSpeed[2]>runspeed)fLogic.runSpeed[2]=speed;
						else fLogic.runSpeed[2]=runspeed;
					}else{

						fLogic.runSpeed[2]=speed;

					}
				}
			}
			if(power){
				if(playerLogic.jumpSpeed[2]>jumpspeed) playerLogic.jumpSpeed[2]=speed;
				else playerLogic.jumpSpeed[2]=jumpspeed;
			}else{

				playerLogic.jumpSpeed[2]=speed;

			}
		}
	}
}
