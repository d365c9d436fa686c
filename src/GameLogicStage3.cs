/*
 * Sets up stage three: it spawns large and small platforms at two ground heights, two kinds of
 * lava at a shared height and depth, and the portal. A player death follows one of two paths,
 * chosen by the player's dead2 flag. The lava path shows a lava death effect and sets DEAD after a
 * short delay, then removes the player and later the effect. The collision path shows the ordinary
 * death effect and ends by setting DEAD2, leaving the player object in the scene. Both paths run
 * the same sky flash, a stronger camera shake than stages 2 and 4, and the game-over screen.
 */
using UnityEngine;
using System.Collections;

public class GameLogicStage3 : AbstractGameLogic {

	public float groundY = 0.32f;
	public float LavaY = 0.32f;
	public float fallingY = 1f;
	public float fallingX = -20f;
	public float fallingmaxY;

	public float groundY2;
	
	private GameObject LargePlatform;
	private GameObject MiniPlatform;
	private GameObject deadEffect;
	private GameObject deadEffect2;
	private GameObject Lava1;
	private GameObject Lava2;

	/// <summary>
	/// Each platform or lava spawn overwrites this with the most recent instance. The portal spawn
	/// does not change it.
	/// </summary>
	private GameObject obj;

	protected override void onGameLogicStart() {
		LargePlatform = (GameObject)Resources.Load("Prefabs/Level1/Platform");
		MiniPlatform = (GameObject)Resources.Load("Prefabs/Level1/MiniPlatform");
		Lava1 = (GameObject)Resources.Load("Prefabs/Level2/Lava1");
		Lava2 = (GameObject)Resources.Load("Prefabs/Level2/Lava2");
		deadEffect = (GameObject)Resources.Load("Prefabs/lavadeadeffect");
		deadEffect2 = (GameObject)Resources.Load("Prefabs/DeadEffect");
	}
	
	protected override void onSpwanObject(SpwanConfig.ObjectType type, Vector3 pos, bool SetY) {

		switch (type) {
		case SpwanConfig.ObjectType.S3_M1:			
			pos.y = groundY;
			obj = addGameObject(LargePlatform,pos,Quaternion.identity);
			break;
			
		case SpwanConfig.ObjectType.S3_M2:
			pos.y = (groundY2);
			obj = addGameObject(MiniPlatform,pos,Quaternion.identity);
			break;

		case SpwanConfig.ObjectType.S3_M3:
			pos.y = (LavaY);
			// Lava is set to z = -0.2, so it sits at a different depth from platforms and the
			// portal, which keep the spawn z.
			pos.z = -0.2f;
			obj = addGameObject(Lava1,pos,Quaternion.identity);
			break;
		case SpwanConfig.ObjectType.S3_M4:
			pos.y = (LavaY);
			pos.z = -0.2f;
			obj = addGameObject(Lava2,pos,Quaternion.identity);
			break;
			
		case SpwanConfig.ObjectType.PORTAL:	
			pos.y = (portalY);
			var p = addGameObject( portal, pos, Quaternion.identity);
			p.renderer.sortingOrder = 1; 
			break;
		}
	}
	
	public override void onPlayerDead(PlayerLogic pLogic) {
		// The dead2 flag decides the death path: true plays the collision sequence, false plays
		// the lava sequence below.
		if (pLogic.dead2){
			StartCoroutine(Collision(pLogic));
		}else{
			StartCoroutine(fallingPlayer(pLogic, fallingX, fallingY, fallingmaxY));
		}
	}

	public IEnumerator fallingPlayer(PlayerLogic pLogic, float speedX, float speedY, float des) {
		
		Vector3 pos = pLogic.transform.position;
		BoxCollider boxCol = pLogic.GetComponent<BoxCollider>();
		// The effect is offset by half the collider's width minus 20 and half its height minus 50.
		// For a 100×200 collider that gives +30 in x and +50 in y.
		pos.x = pos.x + (boxCol.bounds.size.x/2 - 20);
		pos.y = pos.y + (boxCol.bounds.size.y/2 - 50);
		pos.z -= 1;
		GameObject flash = GameObject.Find("sky");
		StartCoroutine(Util.fade(0f,0.8f,0.1f,flash.renderer));
		yield return new WaitForSeconds(0.01f);
		StartCoroutine(Util.fade(0.8f,0f,0.1f,flash.renderer));
		yield return new WaitForSeconds(0.01f);
		StartCoroutine(Util.fade(0f,1f,0.1f,flash.renderer));
		StartCoroutine(Util.shakeCamera(0.2f,20));
		StartCoroutine(GUImanager.Instance.GameOver());
		
		
		GameObject deadinstance = addGameObject(deadEffect,pos,Quaternion.identity);
		yield return new WaitForSeconds(0.1f);
		// The state changes only after the lava effect has been on screen for 0.1 s.
		pLogic.ObjState = ObjectState.DEAD;
		yield return new WaitForSeconds(1);
		// The player is removed about 1.12 s after the coroutine starts: 0.01 + 0.01 + 0.1 + 1 s.
		// The effect stays 0.5 s longer.
		removeGameObject(pLogic.transform.gameObject);
		yield return new WaitForSeconds(0.5f);
		removeGameObject(deadinstance);
		yield return new WaitForSeconds(0.2f);
	}

	public IEnumerator Collision (PlayerLogic pLogic){
		Vector3 pos = pLogic.transform.position;
		BoxCollider boxCol = pLogic.GetComponent<BoxCollider>();
		// This effect sits 30 units further right than the player's collider center, unlike the
		// lava path, which shifts it left and down.
		pos.x = pos.x + (boxCol.bounds.size.x / 2 + 30);
		pos.y = pos.y + (boxCol.bounds.size.y / 2);
		pos.z -= 1;
		var deadEffInstance = addGameObject( deadEffect2, pos, Quaternion.identity);
		
		GameObject flash = GameObject.Find("sky");
		StartCoroutine(Util.fade(0f,0.8f,0.1f,flash.renderer));
		yield return new WaitForSeconds(0.01f);
		StartCoroutine(Util.fade(0.8f,0f,0.1f,flash.renderer));
		yield return new WaitForSeconds(0.01f);
		StartCoroutine(Util.fade(0f,1f,0.1f,flash.renderer));
		StartCoroutine(Util.shakeCamera(0.2f,20));
		StartCoroutine(GUImanager.Instance.GameOver());
		
		// DEAD2 is set only after the flash has been started. This path never removes the player
		// or the effect.
		pLogic.ObjState = ObjectState.DEAD2;
	}
	
	public override int getStage() {
		return 3;
	}
	public override void pauseObjectsAnimations(){
		GameObject[] scrollers = GameObject.FindGameObjectsWithTag(ObjectTag.Scroller);
		foreach (GameObject go in scrollers) {
			Scroller scrScrolling = go.GetComponent<Scroller>();
			scrScrolling.IsRunning = false;
		}
		gameMgr.pause();
		pLogic.stopAnimation();
	}
}
