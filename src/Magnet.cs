/*
 * Attaches a magnet effect that follows the player and sets playerLogic.Magnet, with its duration
 * and radius read from DataMgr. The radius is applied as uniform scale. Action clears the flag and
 * destroys the object when the duration runs out, or shrinks and removes it once playerLogic
 * reports a portal collision.
 */
using UnityEngine;

public class Magnet : Item {

	private float TimeEffect;
	private float time2;
	private float scale;

	protected override void OnStart(){

		base.OnStart ();
		TimeEffect=Singleton<DataMgr>.Instance.uData.MagnetDuration;
		scale =Singleton<DataMgr>.Instance.uData.MagnetRadius;
		transform.localScale=new Vector3(scale,scale,scale);
		playerLogic.Magnet=true;
		playerLogic.WaitTime=0.5f;
	}

	protected override void Action () {

		base.Action ();
		if (!StartEff) return;
		if(playerLogic.CollisionPortal){

			WaitPortal+=Time.fixedDeltaTime;
			if(WaitPortal<=0.5f){
				// Shrinks by 2 per second, so over the 0.5 second window the scale drops by about
				// 1 before the object is destroyed.
				transform.localScale-=new Vector3(1,1,1)*Time.deltaTime*2;
			}else{
				Destroy(gameObject);
			}
		}
		time2+=Time.deltaTime;
		if(time2>=TimeEffect) { playerLogic.Magnet=false; Destroy(gameObject); }

	}

	protected override void Position(){
		
		if(gmr.curStage==1) transform.position=new Vector3(playerLogic.transform.position.x-3,playerLogic.transform.position.y+50,0.1f);
		if(gmr.curStage==2) transform.position=new Vector3(playerLogic.transform.position.x+6,playerLogic.transform.position.y+41,0.1f);
		if(gmr.curStage==3) transform.position=new Vector3(playerLogic.transform.position.x+9,playerLogic.transform.position.y+37,-0.9f);
		if(gmr.curStage==4) transform.position=new Vector3(playerLogic.transform.position.x+7,playerLogic.transform.position.y+29,0.1f);
		
	}
}
