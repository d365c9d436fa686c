/*
 * Sets up stage four: it spawns clouds at per-level heights indexed by curLevel-1, and the portal.
 * A bird spawn first attaches a warning sign to the camera, then adds the bird after a
 * configurable delay at a fixed height relative to the camera. The spawn position passed in is not
 * used for either of them. On death the player is marked DEAD, the sky flashes, the camera shakes,
 * the game-over screen starts, and the player is removed a little over half a second later.
 */
using UnityEngine;
using System.Collections;

public class GameLogicStage4 : AbstractGameLogic {
	
	public float[] CloudY1;
	public float[] CloudY2;
	public float BirdY;
	
	private GameObject mobA;
	private GameObject mobB;
	private GameObject mobC;
	private GameObject Warning;
	private GameObject deadEffect;
	
	/// <summary>
	/// This is the delay in seconds between the warning appearing and the bird being spawned.
	/// </summary>
	public float time = 1.5f;

	protected override void onGameLogicStart() {
		mobA = (GameObject)Resources.Load("Prefabs/Level1/Cloud");
		mobB = (GameObject)Resources.Load("Prefabs/Level1/Cloud2");
		mobC = (GameObject)Resources.Load("Prefabs/Level2/Bird");
		Warning = (GameObject)Resources.Load("Prefabs/Level2/Warning");
		deadEffect = (GameObject)Resources.Load("Prefabs/DeadEffect");
	}
	
	protected override void onSpwanObject(SpwanConfig.ObjectType type, Vector3 pos, bool SetY) {
		GameObject warning;
		switch (type) {
		case SpwanConfig.ObjectType.S4_M1:
			pos.y = CloudY1[(curLevel-1)];
			addGameObject( mobA, pos, Quaternion.identity);
			break;
			
		case SpwanConfig.ObjectType.S4_M2:
			pos.y = CloudY2[(curLevel-1)];
			addGameObject( mobB, pos, Quaternion.identity);
			break;
			
		case SpwanConfig.ObjectType.S4_M3:
			// The warning appears 330 units right of the camera at BirdY. Making it a child of the
			// camera keeps it fixed on screen while the camera scrolls.
			warning = addGameObject(Warning, new Vector3(Camera.main.transform.position.x + 330,BirdY,0), Quaternion.identity);
			warning.transform.parent = Camera.main.transform;
			StartCoroutine(spawnBird(pos));
			break;
			
		case SpwanConfig.ObjectType.PORTAL:	
			pos.y = (portalY);
			var p = addGameObject( portal, pos, Quaternion.identity);
			p.renderer.sortingOrder = 1; 
			break;
		}
	}
	IEnumerator spawnBird(Vector3 pos){
		yield return new WaitForSeconds(time);
		// The camera's x is read after the delay, so the bird appears 700 units ahead of wherever
		// the camera is by then. For example, if the camera has reached x = 1000, the bird spawns
		// at x = 1700.
		addGameObject(mobC,new Vector3(Camera.main.transform.position.x+700,BirdY,0),Quaternion.identity);
	}
	
	
	public override void onPlayerDead(PlayerLogic pLogic) {
		pLogic.ObjState = ObjectState.DEAD;
		StartCoroutine(fallingPlayer(pLogic));
	}
	
	public IEnumerator fallingPlayer(PlayerLogic pLogic) {
		
		Vector3 pos = pLogic.transform.position;
		BoxCollider boxCol = pLogic.GetComponent<BoxCollider>();
		pos.x = pos.x + (boxCol.bounds.size.x/2);
		pos.y = pos.y + (boxCol.bounds.size.y/2);
		pos.z -= 1;
		
		var deadEffInstance = addGameObject( deadEffect, pos, Quaternion.identity);
		
		GameObject flash = GameObject.Find("sky");
		StartCoroutine(Util.fade(0f,0.8f,0.1f,flash.renderer));
		yield return new WaitForSeconds(0.01f);
		StartCoroutine(Util.fade(0.8f,0f,0.1f,flash.renderer));
		yield return new WaitForSeconds(0.01f);
		StartCoroutine(Util.fade(0f,1f,0.1f,flash.renderer));
		
		StartCoroutine(Util.shakeCamera(0.1f,5));
		StartCoroutine(GUImanager.Instance.GameOver());
		yield return new WaitForSeconds(0.5f);
		// The death effect is removed 0.52 s after the coroutine starts, and the player 0.1 s
		// after that.
		removeGameObject(deadEffInstance);

		yield return new WaitForSeconds(0.1f);
		removeGameObject(pLogic.gameObject);
	}
	
	public override int getStage() {
		return 4;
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
