/*
 * Runs the player character, and through subclasses other runners, each frame. It turns taps or
 * Space into jump requests and builds velocity from per-level gravity, jump and run tables. It
 * hands each step to PlayerPhysics.Move, which reports grounded and finalTransform back. Update
 * handles input, facing and jump-distance stats. FixedUpdate counts combos before moving, so
 * CountCombo sees a jumpInput set in Update before updateMove consumes it. Obstacles end the run
 * through dead() unless speed-up or a shield intervenes. A portal pauses the game and runs a
 * coroutine that sends play to another random stage.
 */
using UnityEngine;
using System.Collections;
using Spine;
using System.Collections.Generic;

[RequireComponent(typeof(PlayerPhysics))]
public class PlayerLogic : Entity {
    public static PlayerLogic Instance;

    public int dir = 1;
    /// <summary>
    /// These arrays are indexed by curLevel - 1, so each needs one entry per level, with level 1 at
    /// element 0.
    /// </summary>
    public float[] gravity;
    public float[] jumpSpeed;
    public float[] runSpeed;
    public float acceleration;
    [HideInInspector]
    public bool dead2 = false;
    /// <summary>
    /// Upward velocities applied at the start of the first and second jump; PlayerPhysics
    /// overwrites the current level's jumpHeight with jumpafter when the player bounces on a cloud.
    /// </summary>
    public float[] jumpHeight, jumpHeight2;
    public float jumpafter, jumpdefault;
    protected bool facingLeft = false;
    private float curXSpeed = 0;
    protected Vector2 velocity;
    protected GameManager gameMgr;
    protected PlayerPhysics playerPhysics;
    [HideInInspector]
    public ObjectState objState;

    // stat
    protected float lastJumpTime = -1;
    /// <summary>
    /// Minimum seconds between two grounded jumps in SimpleJump; lastJumpTime starts at -1, so the
    /// first tap always passes.
    /// </summary>
    protected float delayInput = 0.5f;
    /// <summary>
    /// Best horizontal and vertical travel of a single jump, measured in calcDistance.
    /// </summary>
    public float highestJump = 0, longestJump = 0;
    private float distanceX = 0, distanceY = 0;
    private float lastX = 0, lastY = 0;
    private float speed = 0;
    private float waittime = 0f;

    // combo
    [HideInInspector]
    public int combo;
    /// <summary>
    /// Seconds allowed on the ground between landing and the next jump for that jump to extend the
    /// combo; CountCombo shrinks it and resets it to 0.5.
    /// </summary>
    private float timecombo = 0.5f;

    // EFFECT
    Transform platform;
    private bool isSpeedUp = false, magnet = false, doublecoin = false;
    public bool CollisionPortal = false;
    /// <summary>
    /// Spent one at a time in OnTriggerExit; dead() ends the game only when it is zero.
    /// </summary>
    int shield = 0;

    GameObject DoubleJumpEff;

    [HideInInspector]
    public int countjump = 0;

    [HideInInspector]
    public bool isDead = false;
    public bool CanTransmute = true;

    private bool isjump = false;

    private bool startCombo = false, start = false, cancount = false;

    [HideInInspector]
    public bool canjump = true;

    protected float timeOnGround = 0;

    public bool jumpInput;

    protected SkeletonAnimation skeletonAnimation;


    // Use this for initialization
    void Start () {
		Instance = this;

        skeletonAnimation = GetComponent<SkeletonAnimation>();
        // skeletonAnimation must be fetched first, because the ObjState setter uses it.
        ObjState = ObjectState.RUN;

        onStart();
        // Runs after onStart, which sets gameMgr.
        jumpdefault = jumpHeight[gameMgr.curLevel - 1];
        dead2 = false;
        DoubleJumpEff = GameObject.Find("DoubleJump");
    }

    protected virtual void onStart() {
        gameMgr = GameObject.FindGameObjectWithTag(ObjectTag.GameManager).GetComponent<GameManager>();
        playerPhysics = GetComponent<PlayerPhysics>();
        playerPhysics.owner = this;
    }

    void Update () {
        if (gameMgr.getGameState() == GameState.START)
        {
            updateInput();
            updateFlip();
            calcDistance();
        }
	}

    void FixedUpdate () {
        if (gameMgr.getGameState() == GameState.START)
        {
			CountCombo();
            updateMove();
        }
        else
        {
            // Outside the running state, the renderer is put back on the Default sorting layer
            // every fixed step.
            renderer.sortingLayerName = "Default";
        }
    }

    /// <summary>
    /// While airborne it adds up horizontal travel and only the rising part of vertical travel,
    /// frame by frame from lastX and lastY. For example, a jump that rises 120 and covers 300 is
    /// stored on its first grounded frame as the new best if it beats the old one, and is then
    /// reported through updateStat.
    /// </summary>
    private void calcDistance()
    {
        
        if (!playerPhysics.grounded)
        {
            distanceX += transform.position.x - lastX;
            distanceY += transform.position.y > lastY ? transform.position.y - lastY : 0;
        }
        else if (distanceX != 0 && distanceY != 0)
        {
            longestJump = (longestJump < distanceX) ? distanceX : longestJump;
            highestJump = (highestJump < distanceY) ? distanceY : highestJump;
            
            distanceX = 0;
            distanceY = 0;
            gameMgr.updateStat(highestJump, longestJump);
        }
        else
        {
            // A landing without a rise (a walk off a ledge) is no jump; its travel is dropped.
            distanceX = 0;
            distanceY = 0;
        }
        lastX = transform.position.x;
        lastY = transform.position.y;
    }

    protected void updateFlip() {
        if (dir < 0 && !facingLeft) {
            flip();
        } else if (dir > 0 && facingLeft) {
            flip();    
        }
    }

    // allows the children to modify the input
    protected virtual void updateInput()
    {
        if (playerPhysics.grounded)
        {
            countjump = 0;
            canjump = true;
        }
        // Levels below STAGE2 allow one grounded jump; later levels allow a second jump in the
        // air.
        if (gameMgr.curLevel < (int)Stage.STAGE2)
        {
             SimpleJump();
        }
        else {
            DoubleJump();
		}
    }
    
    // allows the children to modify the velocity calculations
    public virtual void updateMove() 
    {
		if (playerPhysics.grounded) {
			curXSpeed = runSpeed [gameMgr.curLevel - 1] * dir;
			ObjState = ObjectState.RUN;
		} else {
			curXSpeed = jumpSpeed [gameMgr.curLevel - 1] * dir;
            // finalTransform comes from the previous Move, so a positive y means the player is
            // still rising; once it stops rising, a JUMP becomes FALL.
            if (playerPhysics.finalTransform.y > 0)
            {
                ObjState = ObjectState.JUMP;
            }else if (ObjState == ObjectState.JUMP)
            {
                ObjState = ObjectState.FALL;
            }
		}
        velocity.x = curXSpeed;
        
		if (jumpInput) 
        {
			// Leaving the ground drops the remembered platform; a later landing sets it again
			// through PlayerPhysics.
			Platform = null;
			countjump++;
            if (transform.tag == ObjectTag.Player)
            {
				// The double-jump effect is shown only on the second jump, placed 60 units ahead
				// and 10 below the player, and hidden on any other jump.
				if (countjump == 2) 
                {
					DoubleJumpEff.SetActive(true);
					DoubleJumpEff.GetComponent<SkeletonAnimation>().state.AddAnimation(0, "idle", false, 1);
					DoubleJumpEff.transform.position = new Vector3(transform.position.x + 60, transform.position.y - 10, transform.position.z);
				}else{
                    DoubleJumpEff.SetActive(false);
                }
			}
            isjump = false;
            jumpInput = false;
            SoundEffect.Instance.JumpSound();
			// Only objects tagged Player use the second-jump height; subclasses always use
			// jumpHeight.
			if (countjump == 2 && transform.tag == ObjectTag.Player) {
				velocity.y = jumpHeight2 [gameMgr.curLevel - 1];
			}else{
				velocity.y = jumpHeight [gameMgr.curLevel - 1];
			}
		}
        
		// Gravity is applied after any jump impulse, so the first jump step rises by jumpHeight
		// minus one step of gravity. Inside FixedUpdate, Unity's Time.deltaTime equals the fixed
		// step.
		velocity.y -= gravity [gameMgr.curLevel - 1] * Time.fixedDeltaTime;
		playerPhysics.Move(velocity * Time.deltaTime, dir);
	}

    void OnTriggerEnter(Collider col)
    {
        if (gameObject.tag == ObjectTag.Player)
        {
            if (col.gameObject.tag == ObjectTag.FlyObstacle ||
                col.gameObject.tag == ObjectTag.GroundObstacle ||
                col.gameObject.tag == ObjectTag.RepeatObstacle ||
                col.gameObject.tag == ObjectTag.DeadLine)
            {
                // This mob death counter is raised on contact even when speed-up keeps the player
                // alive.
                if (col.gameObject.name.Contains (Achievements.CRASH_AND_FALL_MOB) && gameMgr.getGameState () == GameState.START) {
                    Singleton<DataMgr>.Instance.uData.deadBySeaLion2++;
                }
                // While sped up, only the DeadLine still calls dead().
                if (!SpeedUp)
                {
                    dead();
                }else{
                    if (col.gameObject.tag == ObjectTag.DeadLine)
                    {
                        dead();
                    }
                }
            }
            if (col.gameObject.tag == ObjectTag.Portal)
            {
                // A portal touched after the game has ended is ignored.
                if (gameMgr.getGameState() == GameState.END)
                {
                    return;
                }
                gameMgr.resetTimeScale();
                CollisionPortal = true;
                col.renderer.sortingLayerName = renderer.sortingLayerName;
				// For example, a player at order 0 is raised to 2 and the portal drawn at 1, just
				// behind the player.
				if (renderer.sortingOrder < 2) {
					renderer.sortingOrder = 2;
				}
				col.renderer.sortingOrder = renderer.sortingOrder - 1;
                Singleton<DataMgr>.Instance.uData.hasJumpedToPortal = true;
                gameMgr.pause();
                gameLogic.pauseObjectsAnimations();
                StartCoroutine(portalAnimation(col.transform));
            }
        }
       
    }

    /// <summary>
    /// After WaitTime it starts moving and scaling the player toward the portal for one second,
    /// then hides the player at zero scale. It plays the portal's DEAD animation at four times
    /// speed and, a second later, switches stage and records the run.
    /// </summary>
    private IEnumerator portalAnimation(Transform portal)
    {
        yield return new WaitForSeconds(WaitTime);

        StartCoroutine(Util.Move(transform, portal.position.x, portal.position.y, 1));
        StartCoroutine(Util.linearScale(0, 1, transform));
        yield return new WaitForSeconds(1);
        transform.localScale = new Vector3(0, 0, 0);
        portal.GetComponent<SkeletonAnimation>().state.SetAnimation(0, AnimationState.DEAD, false);
        portal.GetComponent<SkeletonAnimation>().timeScale = 4;
        
        yield return new WaitForSeconds(1);
        ArrayList list = new ArrayList();
        
        
        // Candidates are stages 1 to 4 minus the current one; from stage 2 the list is {1, 3, 4},
        // and the integer Range with an exclusive maximum picks index 0, 1 or 2.
        for(int i = 1; i < 5; i++){
            if(i != gameLogic.getStage()){
                list.Add(i);
            }
        }
        int j = UnityEngine.Random.Range (0, list.Count);

        gameMgr.goToStage((int)list[j]);      
        Singleton<DataMgr>.Instance.uData.Lenght = gameMgr.Lenght;
        Singleton<DataMgr>.Instance.uData.Combo = gameMgr.maxCombo;
        // Creates the analytics object from its prefab when none exists yet, before its instance
        // is used below.
        if (GoogleAnalytics.instance == null) {
            Instantiate(Resources.Load("Prefabs/GA"));
        }
        string stageString = string.Format("stage_{0}_{1}", gameLogic.getStage(), gameMgr.curLevel);
        float[] range = GoogleAnalytics.instance.rangeFor(Singleton<DataMgr>.Instance.uData.endlessDistanceForGa);
        string distance = string.Format("play_{0}_to_{1}_m_portal", range[0], range[1]);
        GoogleAnalytics.instance.trackEvent("distance", distance, stageString, 1);
        // Cleared after reporting, so the next report counts from zero.
        Singleton<DataMgr>.Instance.uData.endlessDistanceForGa = 0;
    }


    void OnTriggerExit(Collider col) {
        if (gameObject.tag == ObjectTag.Player) {
			if (col.gameObject.tag == ObjectTag.FlyObstacle ||
				col.gameObject.tag == ObjectTag.GroundObstacle ||
				col.gameObject.tag == ObjectTag.RepeatObstacle ||
				col.gameObject.tag == ObjectTag.DeadLine ||
                col.gameObject.tag == ObjectTag.Cloud) {
				// Leaving an obstacle or cloud while not sped up spends one shield and clears the
				// pending death flag set in dead().
				if (!isSpeedUp && shield > 0) {
					Shield--;
                    isDead = false;
				}
			}
		}
    }

    /// <summary>
    /// Acts only while the game is running. With no shield the run ends and stage death counters
    /// are updated. With exactly one shield it only marks isDead, and the shield is spent later on
    /// trigger exit; with more shields it does nothing here.
    /// </summary>
    public void dead() {
        if (gameMgr.getGameState() == GameState.START)
        {
            if(shield == 0)
            {
                SoundEffect.Instance.CollisionSound();
                gameMgr.onPlayerDead(this);
                gameMgr.endGame();
                if (gameLogic.getStage() == Achievements.CRASH_AND_FALL_STAGE){
                    Singleton<DataMgr>.Instance.uData.deadOn4thStage++;
                }
                if (gameLogic.getStage() == Achievements.BURIAL_AT_SEA_STAGE){
                    Singleton<DataMgr>.Instance.uData.deadOn3rdStage++;
                }
            }else if (Shield == 1)
            {
                isDead = true;
            }
        }
    }

	/// <summary>
	/// Mirrors the sprite by negating the x scale; facingLeft tracks which way it faces.
	/// </summary>
	protected void flip(){
		facingLeft = !facingLeft;
		Vector3 vec = transform.localScale;
		vec.x = vec.x * -1;
		transform.localScale = vec;
	}


    // SPINE
    public ObjectState ObjState
    {
        get { return objState; }
        set
        {
            if (objState != value)
            {
                this.objState = value;
                switch (objState)
                {
                    case ObjectState.IDLE:
                        skeletonAnimation.state.SetAnimation(0, AnimationState.IDLE, true);
                        break;
                    case ObjectState.RUN:
                        skeletonAnimation.state.SetAnimation(0, AnimationState.RUN, true);
                        break;
                    case ObjectState.JUMP:
                        skeletonAnimation.state.SetAnimation(0, AnimationState.JUMP, false);
                        break;
                    case ObjectState.FALL:
                        // Unlike the looping run and idle animations, the player's fall animation
                        // plays once and holds.
                        skeletonAnimation.state.SetAnimation(0, AnimationState.FALL, false);
                        break;
                    case ObjectState.DEAD:
                        skeletonAnimation.state.SetAnimation(0, AnimationState.DEAD, false);
                        break;
                    case ObjectState.DEAD2:
                        skeletonAnimation.state.SetAnimation(0, AnimationState.DEAD2, false);
                        break;
                    default:
                        break;
                }

            }
        }
    }


    // BASED ON DETECT SCREEN TOUCH
    public void SimpleJump() {
        // Pause or a jump already made blocks new taps. A recorded tap still needs the player on
        // the ground and delayInput elapsed. isjump stays set until updateMove clears it, so a tap
        // made during the delay fires as soon as both hold.
        if(GUImanager.Instance.pause)
            canjump = false;
        if (countjump > 0)
        {
            canjump = false;
        }
        Touch();
        if(isjump)
        {
            if (Time.time - lastJumpTime >= delayInput)
            {
                if (playerPhysics.grounded)
                {
                    jumpInput = true;
                    lastJumpTime = Time.time;
                }
            }
        }
    }

    // BASED ON DETECT SCREEN TOUCH
    private void DoubleJump()
    {
        // No grounding or delay check here: taps are accepted until countjump passes 1, allowing a
        // grounded jump plus one air jump, and canjump returns only on landing.
        if (GUImanager.Instance.pause||countjump>1)
            canjump = false;

        Touch();
        if (isjump)
        {
            jumpInput = true;
        }

    }

    /// <summary>
    /// A left click or Space counts as a tap unless the ray from the mouse position hits an object
    /// tagged Gui; Space also uses the mouse position.
    /// </summary>
    private void Touch()
    {
        if (canjump)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
    
                if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                {
                    if (hit.transform.tag == ObjectTag.Gui)
                    {
                        return;  
                    }else{
                        isjump = true;
                    }
                }
                else
                {
                    isjump = true;
                }
            }
        }
    }

	/// <summary>
	/// Counts jumps chained within timecombo seconds of landing, up to 8. Each counted jump
	/// shortens the window by 0.07 s, down to about 0.1 s, until the chain ends.
	/// </summary>
	private void CountCombo(){
        // After a portal jump, combo counting stops entirely.
        if (Singleton<DataMgr>.Instance.uData.hasJumpedToPortal)
        {
            return;
        }   
        if(jumpInput == true)
        {
            startCombo = true;
        }
        if (startCombo)
        {
            if (playerPhysics.grounded)
            {
            	start = true;
				cancount = true;
            }
            if (start)
            {
                timeOnGround += Time.deltaTime;
            }
            // A new jump restarts the ground timer, so each landing gets a fresh window.
            if (jumpInput)
            {
                start = false;
                timeOnGround = 0;
            }

            // Starting from 0.5, each counted jump takes 0.07 off: 0.43, 0.36, 0.29, 0.22, 0.15,
            // then 0.08, after which the window stops shrinking.
            if (timeOnGround <= timecombo)
			{
                if (jumpInput && cancount)
				{
                    // Jumps from a cloud never add to the combo.
                    if(Platform == null || (Platform != null && Platform.tag != ObjectTag.Cloud)) {
                        if (combo < 8) {
                            cancount = false;
                            combo++;
                            if(timecombo > 0.1f)
                            {
                                timecombo -= 0.07f;
                            }
                        }
                        if (combo > gameMgr.maxCombo) {
                            gameMgr.maxCombo = combo;
                        }

                        // only the endless mode (level 3) keeps the session combo
                        if (gameMgr.curLevel != 3) {
                            return;
                        }
		
							if (combo > Singleton<DataMgr>.Instance.uData.currentEndlessSessionCombo) {
								Singleton<DataMgr>.Instance.uData.currentEndlessSessionCombo = combo;
							}

							// The best combo of the endless session can raise the game's maxCombo
							// above this run's own combo.
							if (Singleton<DataMgr>.Instance.uData.currentEndlessSessionCombo > gameMgr.maxCombo) {
								gameMgr.maxCombo = Singleton<DataMgr>.Instance.uData.currentEndlessSessionCombo;
							}
                       
                    }
                }
            }
            else
            {
                // Once the window runs out, the combo itself is cleared on the next step through
                // the branch below.
                startCombo = false;
				timeOnGround = 0;
                start = false;
            }
        }
        else
        {
            timeOnGround = 0;
            start = false;
            cancount = false;
            combo = 0;
            timecombo = 0.5f;
        }
	}

    public void stopAnimation()
    {
        if (skeletonAnimation != null)
        {
            // TimeScale 0 freezes the Spine animation in place.
            skeletonAnimation.state.TimeScale = 0;
        }
    }

    public void startAnimation()
    {
        // Writes the backing field directly, so no animation is set, and a later ObjState = IDLE
        // counts as no change.
        objState = ObjectState.IDLE;
        skeletonAnimation.state.TimeScale = 1;
    }

	public void PlatformSpeed(float speed){
		this.speed = speed;
	}

	public Transform Platform {
		get {
			return platform;
		}
		set {
			platform = value;
		}
	}

	/// <summary>
	/// Returns the player's own x speed, or the speed last reported by a carrying platform when
	/// that speed is zero.
	/// </summary>
	public float getSpeed() {
		if (curXSpeed == 0) {
			return speed;
		}
		return curXSpeed;
	}

	public bool SpeedUp {
		get {
			return isSpeedUp;
		}
		set {
			isSpeedUp = value;
		}
	}

	public int Shield {
		get {
			return shield;
		}
		set {
			shield = value;
		}
	}

	public bool Magnet {
		get {
			return magnet;
		}
		set {
			magnet = value;
		}
	}

	public bool DoubleCoin {
		get {
			return doublecoin;
		}
		set {
			doublecoin = value;
		}
	}

    public float WaitTime {
        get {
            return waittime;
        }
        set {
            waittime = value;
        }
    }
}
