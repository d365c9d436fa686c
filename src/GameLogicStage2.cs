/*
 * Sets up stage two: it loads its prefabs once at start, places each spawned object at a fixed or
 * prefab-defined height, and copies per-level speed and jump values from its own arrays into each
 * new mob. The arrays are indexed by curLevel-1, so level 1 reads element 0. When the player dies,
 * the death coroutine flashes the sky, shakes the camera and starts the game-over screen. It then
 * drops the player until it is below the ground, leaves a water effect there and removes the
 * player.
 */
using UnityEngine;
using System.Collections;

public class GameLogicStage2 : AbstractGameLogic {

	public float groundY = 0.32f;
	public float fallingY = -400f;
	public float fallingX = -20f;
	public float fallingRotation = 20f;

	private GameObject mobA;
	private GameObject mobB;
	private GameObject waterEffect;
	private GameObject deadEffect;
	private GameObject octopus;
	private GameObject pelican;

	public float[] gSpeedM1;
	public float[] gSpeedM2;
	
	public float[] jumpHeight;

	protected override void onGameLogicStart() {
		mobA = (GameObject)Resources.Load("Prefabs/Level1/SeaLion1");
		mobB = (GameObject)Resources.Load("Prefabs/Level1/SeaLion2");
		waterEffect = (GameObject)Resources.Load("Prefabs/WaterEffect");
		deadEffect = (GameObject)Resources.Load("Prefabs/DeadEffect");
		octopus = (GameObject)Resources.Load("Prefabs/Level2/Octopus");
		pelican = (GameObject)Resources.Load("Prefabs/Level2/Pelican");
	}

	protected override void onSpwanObject(SpwanConfig.ObjectType type, Vector3 pos, bool SetY) {
		switch (type) {
		case SpwanConfig.ObjectType.S2_M1:
			pos.y = groundY;
			var m1 = addGameObject( mobA, pos, Quaternion.identity);
			MobLogicStage2 logic = m1.GetComponent<MobLogicStage2>();
			logic.setJump(false);
			// The value overwrites only the current level's slot in the mob's own runSpeed array.
			// gSpeedM1 and the mob's array both need at least curLevel entries.
			logic.runSpeed[curLevel-1] = gSpeedM1[curLevel-1];
			break;

		case SpwanConfig.ObjectType.S2_M2:
			pos.y = groundY;
			var m2 = addGameObject( mobB, pos, Quaternion.identity);
			MobLogicStage2 logic1 = m2.GetComponent<MobLogicStage2>();
			logic1.setJump(true);
			logic1.runSpeed[curLevel-1] = gSpeedM2[curLevel-1];
			logic1.jumpHeight[curLevel-1] = jumpHeight[curLevel-1];
			break;

		case SpwanConfig.ObjectType.S2_M3:
			// The height comes from the prefab's own transform, so only x comes from the spawn
			// config. Building a Vector2 here also drops pos.z to 0.
			pos.y = octopus.transform.position.y;
			addGameObject( octopus, new Vector2(pos.x, pos.y), Quaternion.identity);
				break;

		case SpwanConfig.ObjectType.S2_M4:
			pos.y = pelican.transform.position.y;
			addGameObject( pelican, new Vector2(pos.x, pos.y), Quaternion.identity);
			break;
			
		case SpwanConfig.ObjectType.PORTAL:
			pos.y = (portalY);
			var p = addGameObject( portal, pos, Quaternion.identity);
			// Sorting order 1 draws the portal above order-0 renderers in the same sorting layer.
			p.renderer.sortingOrder = 1; 
			break;
		}
	}

	public override void onPlayerDead(PlayerLogic pLogic) {
		// The state is set to DEAD before the coroutine runs, so the player is already dead during
		// the flash and the fall.
		pLogic.ObjState = ObjectState.DEAD;
		// The fall ends at groundY-150; with the default groundY of 0.32 that is y = -149.68.
		StartCoroutine(fallingPlayer(pLogic, fallingX, fallingY, fallingRotation, groundY-150));
	}

	public IEnumerator fallingPlayer(PlayerLogic pLogic, float speedX, float speedY, float speedRot, float des) {

		Vector3 pos = pLogic.transform.position;
		BoxCollider boxCol = pLogic.GetComponent<BoxCollider>();
		// Adding half the collider's world size moves the effect from the player's position by
		// half its width and half its height. The z is also lowered by 1.
		pos.x = pos.x + (boxCol.bounds.size.x/2);
		pos.y = pos.y + (boxCol.bounds.size.y/2);
		pos.z -= 1;
		
		var deadEffInstance = addGameObject( deadEffect, pos, Quaternion.identity);

		GameObject flash = GameObject.Find("sky");
		// The sky renderer gets three fades, started 0.01 s apart: up to 0.8, back to 0, then up
		// to 1.
		StartCoroutine(Util.fade(0f,0.8f,0.1f,flash.renderer));
		yield return new WaitForSeconds(0.01f);
		StartCoroutine(Util.fade(0.8f,0f,0.1f,flash.renderer));
		yield return new WaitForSeconds(0.01f);
		StartCoroutine(Util.fade(0f,1f,0.1f,flash.renderer));
		StartCoroutine(Util.shakeCamera(0.1f,5));
		StartCoroutine(GUImanager.Instance.GameOver());
		
		yield return new WaitForSeconds(0.5f);
		removeGameObject(deadEffInstance);

		// The speeds are per second, so each frame moves by its own deltaTime.
		Vector2 finalTransform = new Vector2(speedX, speedY);

		// Each frame moves the player by (speedX, speedY) × deltaTime. With the defaults (-20,
		// -400 per second), dropping from about 0.32 to -149.68 takes roughly 0.375 s. Translate
		// works in local space by default, so the added rotation slowly turns the direction of the
		// fall.
		while (pLogic.transform.position.y > des) {
			pLogic.transform.Translate(finalTransform * Time.deltaTime);
			pLogic.transform.eulerAngles += new Vector3(0,0,speedRot*Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		
		pos = pLogic.transform.position;
		// The water effect is placed where the fall stopped, and only then is the player object
		// removed.
		addGameObject(waterEffect, pos, Quaternion.identity);
		removeGameObject(pLogic.gameObject);
	}

	public override int getStage() {
		return 2;
	}
	
	 public override void pauseObjectsAnimations(){
		 // Every Scroller-tagged object is stopped first, then the game manager, then the player's
		 // animation. Each tagged object must carry a Scroller component, or GetComponent returns
		 // null here.
		 GameObject[] scrollers = GameObject.FindGameObjectsWithTag(ObjectTag.Scroller);
		 foreach (GameObject go in scrollers) {
			Scroller scrScrolling = go.GetComponent<Scroller>();
			scrScrolling.IsRunning = false;
		 }
		 gameMgr.pause();
		 pLogic.stopAnimation();
	 }

}
