/*
 * Runs a shield effect that follows the player with a Spine animation. OnStart copies the shield
 * value and duration from DataMgr. When the duration ends, Action sets playerLogic.isDead, and
 * while that flag holds it breaks the shield. Breaking plays the "break" animation with a camera
 * shake and destroys the object 0.45 seconds later. Touching a DeadLine-tagged trigger while the
 * shield holds also breaks it and resets the player's jump state.
 */
using UnityEngine;

public class Shield : Item {

	float Duration;
	private ObjectState objState;
	bool jump;
	public bool collide;
	bool destroy;
	float t;

	protected override void OnStart(){

		base.OnStart ();
		playerLogic.Shield=Singleton<DataMgr>.Instance.uData.Shield;
		Duration=Singleton<DataMgr>.Instance.uData.ShieldDuration;
		ObjState=ObjectState.RUN;
		playerLogic.WaitTime=0.45f;
	}

	protected override void Action () {

		base.Action ();
		t+= Time.deltaTime;
		if(t>=Duration){
			playerLogic.Shield=0;
			playerLogic.isDead=true;
		}

		if(playerLogic.Shield!=0) if(collide==false)ObjState=ObjectState.RUN;
		if(playerLogic.isDead) DestroyObj();
		
		if(playerLogic.CollisionPortal){
			if(gmr.getGameState()==GameManager.PAUSED)playerLogic.isDead=true;

		}
	}

	protected override void Position(){
		
		if(gmr.curStage==1) transform.position=new Vector3(playerLogic.transform.position.x-8,playerLogic.transform.position.y-10,playerLogic.transform.position.z);
		if(gmr.curStage==2) transform.position=new Vector3(playerLogic.transform.position.x+5,playerLogic.transform.position.y-10,playerLogic.transform.position.z);
		if(gmr.curStage==3) transform.position=new Vector3(playerLogic.transform.position.x+5,playerLogic.transform.position.y-10,playerLogic.transform.position.z);
		if(gmr.curStage==4) transform.position=new Vector3(playerLogic.transform.position.x+5,playerLogic.transform.position.y-36,playerLogic.transform.position.z);
		
	}

	/// <summary>
	/// The setter acts only on a change of state, so FALL plays "break" and shakes the camera once,
	/// and RUN starts the looping "run" animation once.
	/// </summary>
	ObjectState ObjState { 
		
		get { return objState; } 
		set { 
			
			if(objState!=value){
				
				objState=value;
				switch(objState){
				case ObjectState.FALL:
					skeletonAnimation.state.SetAnimation(0,"break",false);
					StartCoroutine(Util.shakeCamera(0.1f,4));
					break;
				case ObjectState.RUN:
				 	skeletonAnimation.state.SetAnimation(0,"run",true);
					break;
				}
			}
			
		} 
	}
	
	void Scale(){

		if(transform.localScale.x>0.4f)
		transform.localScale=Vector3.Lerp(transform.localScale,new Vector3(0.4f,0.4f,0.4f),Time.deltaTime*2.5f);

	}

	void DestroyObj(){
			
		// Guards against repeated calls, since Action reaches this every frame while isDead stays
		// true.
		if(destroy) return;
		ObjState=ObjectState.FALL;
		destroy=true;
		skeletonAnimation.state.TimeScale=1.5f;
		Destroy(gameObject,0.45f);
		SoundEffect.Instance.ShieldBreak();
	}

	void OnTriggerEnter(Collider col){
		
		if(col.tag==ObjectTag.DeadLine && playerLogic.Shield>0){
			DestroyObj();
			playerLogic.jumpInput=true;
			playerLogic.canjump=true;
			// Lets the player jump again with countjump at 1; zeroing Shield stops this branch
			// from running a second time.
			playerLogic.countjump=1;
			playerLogic.Shield=0;

		}
	}
	
}
