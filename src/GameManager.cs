/*
 * Holds the game state that items and other objects poll, and wires the scene together. On start
 * it finds the camera, scrollers and game logic, passes the current level on, attaches the GUI
 * prefab and loads the saved combo. Ending the game or changing stage stops every scroller found
 * at start, and a stage change then asks the scene switcher to switch scenes. The score adds bonus
 * points, run length and coins, each weighted by its own rate, and the diamond count is copied
 * from saved data every frame.
 */
using UnityEngine;

public class GameManager : Entity {
	public const int RUNNING = 0;
	public const int NEXT_STAGE = 1;
	public const int PAUSED = 2;
	public const int END = -1;
	public static readonly int MAX_STAGE = 3;

	/// <summary>
	/// The state names that the game logic compares getGameState() with.
	/// </summary>
	public static class GAME_STATE {
		public const int GAME_MODE = RUNNING;
	}
	
	/// <summary>
	/// Starts at 0, which equals RUNNING, so the game counts as running until pause, endGame or
	/// changeStage changes it.
	/// </summary>
	private int gameState;
	private CameraLogic camLogic;
	private GameObject[] scrollers;
	private float highestJump;
	private float longestJump;
	private int point;
	private float curLen;
	private float maxLen;
	private int combo;
	private GUIStyle style;
	private AbstractSceneSwitcher sceneSwitcher;
	
	[HideInInspector]
	public int Diamond;
	[HideInInspector]
	public float pointPerPixel;
    [HideInInspector]
	public float pointPerCoin;
	[HideInInspector]
	public float pointPerCombo;
	[HideInInspector]
	public int curStage;
	[HideInInspector]
	public int curLevel = 1;
	
	
	private void Start() {
		Application.targetFrameRate = 60;
		
		pointPerPixel = 50.0f;
		pointPerCoin = 10.0f;
		pointPerCombo = 1.0f;
		
		camLogic = GameObject.Find("MainCamera").GetComponent<CameraLogic>();
		camLogic.setTarget(GameObject.FindGameObjectWithTag(ObjectTag.Player).transform);

		// Scrollers are collected once here, so endGame and changeStage only stop scrollers that
		// existed at start.
		scrollers = GameObject.FindGameObjectsWithTag(ObjectTag.Scroller);

		GameObject gameObj = GameObject.FindGameObjectWithTag(ObjectTag.GameLogic);
		gameLogic = gameObj.GetComponent<AbstractGameLogic>();
		curStage = gameLogic.getStage();
		
		curLevel = Singleton<Level>.Instance.currentLevel;
	
		gameLogic.setLevel(curLevel);
		
		AddGUI();
		
		LoadData();
	}
	
	private void Update() {
		CheckDiamond();
	}
	
	private void OnGUI() {
		switch(gameState) {
		case END:
			break;
		case NEXT_STAGE:
			break;
		}
		
		// Built lazily inside OnGUI because GUI.skin can only be read during a GUI call.
		if(style == null) {
			style = new GUIStyle(GUI.skin.label);
			style.normal.textColor = Color.white;
			style.alignment = TextAnchor.MiddleCenter;
		}
	}
	
	private void createWindow(int windowID) {
		GUI.Label(new Rect(0, 0, 120, 50), "maxCombo : " + combo, style);
	}
	
	public void endGame() {
		this.gameState = END;
		
		for(int i=0; i<scrollers.Length; i++) {
			Scroller scroller = scrollers[i].GetComponent<Scroller>();
			scroller.IsRunning = false;
		}
	}
	
	public void changeStage() {
		this.gameState = NEXT_STAGE;
		
		for(int i=0; i<scrollers.Length; i++) {
			Scroller scroller = scrollers[i].GetComponent<Scroller>();
			scroller.IsRunning = false;
		}
		
		sceneSwitcher = GameObject.Find("GameLogic").GetComponent<AbstractSceneSwitcher>();
		
		// The switch happens only when the GameLogic object carries a scene switcher component.
		if(sceneSwitcher != null) {
			sceneSwitcher.switchScene();
		}
	}
	
	public void goToStage(int stage) {
		gameLogic.pauseObjectsAnimations();
		Load.Instance.Stage(stage);
	}
	
	public int getGameState() {
		return this.gameState;
	}
	
	public void updateStat(float highestJump, float longestJump) {
		this.highestJump = highestJump;
		this.longestJump = longestJump;
	}
	
	public void onPlayerDead(PlayerLogic pLogic) {
		gameLogic.onPlayerDead(pLogic);
	}

	public AbstractGameLogic getGameLogic() {
		return gameLogic;
	}
	
	public float getScore() {
		// Example with the default rates: point 0, Lenght 2 and 5 coins give 0 + 2 × 50 + 5 × 10 =
		// 150.
		return point + (curLen * pointPerPixel) + (totalCoin() * pointPerCoin);
	}
	
	public int totalCoin() {
		// Level 3 adds the current endless session's coins to the per-stage coins.
		if(curLevel == 3) {
			return Singleton<DataMgr>.Instance.uData.coinsPerStage 
				 + Singleton<DataMgr>.Instance.uData.currentEndlessSessionCoin;
		} else {
			return Singleton<DataMgr>.Instance.uData.coinsPerStage;
		}
	}
	
	public float Lenght {
		set { curLen = value; }
		get { return curLen; }
	}
	
	public float maxLenght {
		set { maxLen = value; }
		get { return maxLen; }
	}
	
	public int maxCombo {
		set { combo = value; }
		get { return combo; }
	}
	
	/// <summary>
	/// Only changes the state; Item.Action skips its per-step work while the state is not RUNNING,
	/// and Item calls resume when its intro ends.
	/// </summary>
	public void pause() {
		gameState = PAUSED;
	}
	
	public void resume() {
		gameState = RUNNING;
	}
	
	// 데이터 읽어오기
	private void LoadData() {
		maxCombo = Singleton<DataMgr>.Instance.uData.Combo;
	}
	
	//다이아몬드 가져오기
	private void CheckDiamond() {
		Diamond = Singleton<DataMgr>.Instance.uData.Diamond;
	}
	
	// GUI 프리팹 붙여주기
	private void AddGUI() {
		GameObject clone = Instantiate(Resources.Load("Prefabs/GUI"), new Vector3(-150, 0, 0), Quaternion.identity) as GameObject;
		// Parented to the main camera so the GUI moves with the camera.
		clone.transform.parent = Camera.main.transform;
	}

	public void resetTimeScale() {
		setTimeScale(1);
	}
	public void setTimeScale(float newTimeScale) {
		Time.timeScale = newTimeScale;
	}
}
