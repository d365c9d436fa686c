/*
 * Spawns obstacles ahead of the player as it runs right. While curLevel is below MAX_LEVEL,
 * FixedUpdate walks the current ConfigStage's spwanData in order; from MAX_LEVEL on, SpawnEndless
 * keeps laying out random combos from EndlessConfig ahead of posInGame. Both paths measure
 * progress by adding the player's x change since the last physics step to curLen. They report it
 * to GameManager in meters (world units divided by 25) and add it to the totals in DataMgr.
 * Subclasses create the objects through onSpwanObject and set up in onGameLogicStart, which Start
 * calls only after the coin spawner exists.
 */
using UnityEngine;

public abstract class AbstractGameLogic : MonoBehaviour {
	public float rate=60; 
	public int SIZE = 700;			//Khoảng cách scawn obstacle
	public float portalDistance;	//Khoang cach giua 1 Combo
	public float comboToPortal;		//Khoang cach tu combo den portal
	public float portalToCombo;		//Khoang cach tu Portal den combo
	public float portalY;
	/// <summary>
	/// Gap added in front of every endless object's x, on top of posInGame. It is replaced by
	/// portalGoldComboDistance for the gold stretch after a portal jump.
	/// </summary>
	private float Distance2Combo = 500;  //Khoang cach Cummulative initial
	public Vector2 BoxY;			//Toa do bay cua Box
	public Vector2 Distance2ComboConfig;
	
	public ConfigStage[] levelDesignConfig;
	public EndlessConfig[] EndlessConfig;
	public GoldConfig[] Goldconfig;

	public float portalGoldLength;
	public float portalGoldComboDistance;
	public EndlessConfig[] portalGoldConfig;


	public TimeScaleConfig[] timeScaleConfig;

	/// <summary>
	/// One-based: levelDesignConfig is read at curLevel-1.
	/// </summary>
	protected int curLevel = 1;
	public static readonly int MAX_LEVEL = 3;

	/// <summary>
	/// Holds the normal combo set while portalGoldConfig is in use.
	/// </summary>
	EndlessConfig[] savedEndlessConfig;
	float portalGoldComboDistanceTemp;

	/// <summary>
	/// Meters travelled since CanTransmute went false; kept at 0 while it is true.
	/// </summary>
	private float deltaLen;
	/// <summary>
	/// lastX of 0 means no previous sample, so the first step only records the position.
	/// </summary>
	protected float lastX, curLen;
	protected PlayerLogic pLogic;
	protected GameManager gameMgr;

	/// <summary>
	/// Only the entry at this index is tested, so spwanData must be sorted by x. At most one entry
	/// spawns per physics step.
	/// </summary>
	protected int currentIdSpawn; // already spawned

	protected int IdCombo;
	protected int IdObject;

	protected Material spriteMaterial;
	protected Shader diffuseShader;
	protected CoinShapeSpawner coinSpawner;
	/// <summary>
	/// x that the next endless combo is laid out from.
	/// </summary>
	protected float posInGame;
	protected GameObject portal;
	/// <summary>
	/// World distance accumulated toward the next portal.
	/// </summary>
	private float portalLength;


	
	void Start() {
		pLogic = GameObject.FindGameObjectWithTag(ObjectTag.Player).GetComponent<PlayerLogic>();
		gameMgr = GameObject.FindGameObjectWithTag(ObjectTag.GameManager).GetComponent<GameManager>();
		
		spriteMaterial = (Material)Resources.Load("Materials/SpriteMat");
		diffuseShader = Shader.Find("Sprites/Diffuse");
		
		portal = (GameObject) Resources.Load("Prefabs/Portal");
		
		coinSpawner = new CoinShapeSpawner(gameMgr); // has to before onGameLogicStart()
		
		onGameLogicStart();
		
		Singleton<DataMgr>.Instance.uData.currentStage = getStage();
	}

	public void setLevel(int level) {
		curLevel = level;
	
		// Mentain current level, so that you may continue from where you stopped
		Singleton<DataMgr>.Instance.uData.currentLevel = curLevel;
	}
	
	void Update() {
		if (gameMgr.getGameState() == GameManager.GAME_STATE.GAME_MODE && curLevel<MAX_LEVEL) {
			// Converts the level length to meters for GameManager; for example, a maxLength of
			// 25000 gives 1000.
			gameMgr.maxLenght = levelDesignConfig[curLevel-1].maxLength/25;
		}
	}
	
	protected abstract void onSpwanObject(SpwanConfig.ObjectType type, Vector3 pos, bool SetY);
	protected abstract void onGameLogicStart();
	public abstract void onPlayerDead(PlayerLogic pLogic);
	public abstract int getStage();
	public abstract void pauseObjectsAnimations();
	
	void FixedUpdate() {
		if (curLevel<MAX_LEVEL) {
			// The Length check keeps curLevel-1 a valid index.
			if (levelDesignConfig.Length >= curLevel && gameMgr.getGameState() == GameManager.GAME_STATE.GAME_MODE) {
				// spwan when max len reached
				if (lastX != 0) {
					float deltaX = pLogic.transform.position.x - lastX;
					curLen += deltaX;
					gameMgr.Lenght = curLen/25; //Input length as meter
					
					onDistanceCovered(gameMgr.Lenght);
					
					Singleton<DataMgr>.Instance.uData.totalLength += deltaX/25;
				}
				
				lastX = pLogic.transform.position.x;
				
				if (curLen >= levelDesignConfig[curLevel-1].maxLength) {
					gameMgr.changeStage();
					
					Singleton<DataMgr>.Instance.uData.completedStage = getStage();
				}
				else {
					// Look-ahead: an entry spawns once its x is less than SIZE ahead of the
					// player. With lastX 1000 and SIZE 700, entries below x 1700 come out, one per
					// step, and only while their x is below maxLength.
					float curPos = lastX + SIZE;
					if (currentIdSpawn < levelDesignConfig[curLevel-1].spwanData.Length
						&& curPos > levelDesignConfig[curLevel-1].spwanData[currentIdSpawn].x && curPos < levelDesignConfig[curLevel-1].maxLength) {
						Vector3 point = new Vector3();
						point.x = levelDesignConfig[curLevel-1].spwanData[currentIdSpawn].x;
						
						SpwanConfig.ObjectType type = levelDesignConfig[curLevel-1].spwanData[currentIdSpawn].type;
						
						onSpwanObject(type, point, false);
						coinSpawner.spawn(type, point);
						
						currentIdSpawn ++;
					}	
				}
				
			}
		}else {
			SpawnEndless();
		}
	}

	void SpawnEndless(){
		if (gameMgr.getGameState() == GameManager.GAME_STATE.GAME_MODE) {
			if (lastX != 0) {
				float deltaX = pLogic.transform.position.x - lastX;
				
				curLen += deltaX;
				portalLength += deltaX;
				// The endless distance shown adds the saved uData.Lenght to this run's meters.
				gameMgr.Lenght = curLen/25 + Singleton<DataMgr>.Instance.uData.Lenght; //Input length as meter
				Singleton<DataMgr>.Instance.uData.totalLength += deltaX/25;
				Singleton<DataMgr>.Instance.uData.endlessDistanceForGa += deltaX/25;
				if(!pLogic.CanTransmute){
					// Transmute unlocks again after 1000 m of new travel.
					deltaLen += deltaX/25;
					if(deltaLen >= 1000)
						pLogic.CanTransmute =true;
				}else{
					deltaLen =0;

				}
				
			}
			
			lastX = pLogic.transform.position.x;

			float curPos = lastX + SIZE;

			float timeScale = getTimeScale(gameMgr.Lenght);
			gameMgr.setTimeScale(timeScale);

			// After jumping into a portal, gold combos and their gap stand in until curLen passes
			// portalGoldLength; the savedEndlessConfig check makes the swap happen only once.
			if(Singleton<DataMgr>.Instance.uData.hasJumpedToPortal && curLen < portalGoldLength && savedEndlessConfig == null){

				savedEndlessConfig = EndlessConfig;
				EndlessConfig = portalGoldConfig;
				portalGoldComboDistanceTemp = Distance2Combo;
				Distance2Combo = portalGoldComboDistance;

			}else if(Singleton<DataMgr>.Instance.uData.hasJumpedToPortal && curLen > portalGoldLength){
				Debug.Log("curLen > portalGoldLength " + curLen);
				if(IdObject==0)	Distance2Combo = Random.Range(Distance2ComboConfig.x,Distance2ComboConfig.y);

				Singleton<DataMgr>.Instance.uData.hasJumpedToPortal = false;

				EndlessConfig = savedEndlessConfig;

				// Steps back one object so the index is valid for the newly chosen combo; at a combo
				// boundary it stays on the first object.
				if (IdObject > 0) IdObject--;
				IdCombo = Random.Range(0, EndlessConfig.Length);
			}
			// Objects spawn only while the player is within 600 units of posInGame; otherwise the
			// else branch restarts at a new random combo. If the player is still in range after a
			// combo ends, IdObject resets but IdCombo is kept.
			if (pLogic.transform.position.x  + 600> posInGame) { 
				if(IdObject <= EndlessConfig[IdCombo].Object.Length-1){
					SpwanConfig.ObjectType type = Object().spwanData.type;
					Vector3 point = new Vector3();
					// Example: with posInGame 2000, Distance2Combo 500 and an object x of 100,
					// point.x is 2600 before any random offset.
					if(Object().spwanData.RandomPostion)point.x = Distance2Combo + posInGame + Object().spwanData.x + Random.Range(Object().spwanData.MinRange,Object().spwanData.MaxRange);
					else point.x = Distance2Combo + posInGame + Object().spwanData.x ;
					point.y = Object().spwanData.y;		
					onSpwanObject(type, point, Object().spwanData.SetY);
					// Subtracting rather than zeroing carries the overshoot into the next
					// interval. In this branch IdObject is not advanced, and posInGame jumps past
					// the portal.
					if(portalLength >= portalDistance){
						portalLength -= portalDistance;
						Vector3 posOfPortal = point + new Vector3(comboToPortal,0,0);
						onSpwanObject(SpwanConfig.ObjectType.PORTAL, posOfPortal, false);
						posInGame = posOfPortal.x + portalToCombo;
					}else{

						if (Object().IdGold.Length > 0) {
							// Picks an entry from 1 to Length; Random.Range with ints excludes the
							// upper bound.
							int gold = Random.Range (1, Object().IdGold.Length + 1);
							if (gold<=Object ().IdGold.Length) {
                                int id = (int) Object().IdGold[gold-1].x;
                                // value runs from 0 to 100 inclusive, so the entry's y is a
                                // percent chance; a y of 30 passes on 31 of 101 values.
                                int value = Random.Range(0,101);
                                if(value <= Object().IdGold[gold-1].y) GoldSpawn(point, id);
							}
						}

						//Spawn Magic Box
						if(IdObject == 0){
							int valrate = Random.Range(0,101);
							if(valrate <= rate){
								BoxSpawn(point);
							}
						}
						// After the last object, posInGame moves to that object's x, so the next
						// combo starts Distance2Combo beyond it.
						if(IdObject == EndlessConfig[IdCombo].Object.Length-1) posInGame = point.x;
						
						IdObject++;
					}
					
				} 
				else {
					IdObject =0;
				}
			} else {
				IdObject =0; 
				IdCombo = Random.Range(0, EndlessConfig.Length);
			}
		}
	}

	void GoldSpawn(Vector3 pos,int id){
		// Ids past Goldconfig are ignored. The coin x is the config x plus the object x plus an
		// optional random offset, and y stays 0.
		if(id >= Goldconfig.Length)return;
		Vector2 pointgold = new Vector2();
		if(Goldconfig[id].RandomPos) pointgold.x = Goldconfig[id].x + pos.x + Random.Range(Goldconfig[id].RandomRange.x , Goldconfig[id].RandomRange.y);
		else pointgold.x = Goldconfig[id].x + pos.x ;
		SpwanConfig.ObjectType t = Goldconfig[id].Type;
		coinSpawner.spawn(t,pointgold);
	}
	void BoxSpawn(Vector3 pos){
		// No box is spawned during the portal gold stretch. Otherwise it is placed 300 units right
		// of the object at a random y within BoxY.
		if(Singleton<DataMgr>.Instance.uData.hasJumpedToPortal)return;
		GameObject magicBox = PoolManager.Spawn ("MagicBox");
		Vector3 point = new Vector3(pos.x+300,Random.Range(BoxY.x,BoxY.y), pos.z);
		magicBox.transform.position = point;
	}
    
	/// <summary>
	/// Only the object's own MeshRenderer gets the diffuse shader, through Entity. Each direct
	/// child with a renderer gets spriteMaterial; deeper children are untouched.
	/// </summary>
	protected void applyLighting(GameObject go) {
		if (go.renderer is MeshRenderer) {		
			Entity temp = go.GetComponent<Entity>();
			if (temp) {
				temp.affectLight(diffuseShader);
			}
		}
		
		for (int i = 0 ; i < go.transform.childCount ; i++) {
			Transform t = go.transform.GetChild(i);
			
			if (t.renderer) {
				t.renderer.material = spriteMaterial;
			}
		}
	}
	
	/// <summary>
	/// Callers must keep IdCombo and IdObject in range.
	/// </summary>
	private ObjectCombo Object(){
		return EndlessConfig[IdCombo].Object[IdObject];
	}
	
	protected GameObject addGameObject(GameObject type, Vector3 pos, Quaternion qua) {
		return Instantiate(type, pos, qua) as GameObject;
	}
	
	protected void removeGameObject(GameObject target) {
		Destroy(target);
	}
	
	protected GameManager getGMgr() {
		return gameMgr;
	}
	
	protected virtual void onDistanceCovered(float length) {
	}
	
	/// <summary>
	/// Scans entries from last to first. The last entry is open-ended, matching any length at or
	/// above its min, while the others need min ≤ length ≤ max. For example, with a last entry of
	/// min 1000 and scale 1.5, a length of 2000 returns 1.5. No match or a null array gives 1.
	/// </summary>
	private float getTimeScale(float length){
		if (timeScaleConfig == null) return 1.0f;	
		int timeCount = timeScaleConfig.Length;
		for(int i = timeCount -1 ; i>=0 ; i--){
			float minTime = timeScaleConfig[i].min;
			float maxTime = timeScaleConfig[i].max;
			float timeScale = timeScaleConfig[i].timeScale;

			if(i == timeCount -1 && length >= minTime) return timeScale;

			if(minTime <= length && length <= maxTime){
				return timeScale;
			}
		}
		return 1f;
	}
	
}
