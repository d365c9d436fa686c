/*
 * Handles the stage-four transition. It gives the base switcher four frame textures, their pixel
 * positions and zero pivots. After switchScene, it keeps the player and the flying platform moving
 * until the platform passes a set distance, then prepares the next stage once.
 */
using UnityEngine;

public class Stage4SceneSwitcher : AbstractStageSceneSwitcher {
	private GameObject platform;
	private FlyPlatformLogic platformLogic;
	private bool getPrepared = false;
	protected override int[,] getFramesPosition () {
		return new int[,] {{0, 290}, {2, 36}, {386, 244}, {386, 36}};
	}
	
	protected override float[,] getFramesPivot () {
		return new float[,]{{0, 0}, {0, 0}, {0, 0}, {0, 0}};
	}
	
	protected override  Texture2D[] getFrames() {
		Texture2D[] frames = new Texture2D[4];
		int i = 0;
		foreach(Texture2D frame in frames){
			// The foreach serves only as a counter: i runs from 0 to 3 and loads frames suffixed
			// _1 to _4.
			frames[i] = (Texture2D) Resources.Load("Sprites/Scene/Stage4/scene4to1_" + (i+1));
			i++;
		}
		return frames;
	}
	
	public override void switchScene (){
		base.switchScene ();
		this.platform = GameObject.Find ("FlyPlatform");
		this.platformLogic = platform.GetComponent<FlyPlatformLogic> ();
		
		this.switchable = GUImanager.Instance;
		this.switchable.setScreenSwitcher (this);
		this.gameMgr.curStage = 0;
	}
	
	public void FixedUpdate () {
		if (this.platform == null) {
			return;
		}
		
		if (this.platform.transform.position.x < lastXPosition + distanceToDisappear) {
			playerLogic.updateMove ();
			platformLogic.updateMove();
		} else if (getPrepared == false) {
			switchable.prepareForNextStage();
			StartCoroutine (GUImanager.Instance.DetailScore());
			getPrepared = true;
		}
	}
	
	protected override void goToNextStage () {
		if(GameObject.Find("Dido")) return;
		Achievements.resetCoinPerStage ();
		Load.Instance.Stage (1);
		// The level goes up by one but never past GameManager.MAX_STAGE.
		if(Singleton<Level>.Instance.currentLevel < GameManager.MAX_STAGE){
			Singleton<Level>.Instance.currentLevel++;
		}
	}
}
