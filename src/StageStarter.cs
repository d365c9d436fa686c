/*
 * Runs a stage's opening on the player object. Start pauses the game, stops every scroller and
 * spawns a hole sprite beneath a black overlay. After whiteTime, the overlay gets a Fade from 1 to
 * 0, and darkSceneTime later the hole starts growing. Once standStillTime has passed, the game
 * resumes, scrollers and animations restart, and the starter removes itself along with both
 * sprites.
 */
using UnityEngine;

public class StageStarter : MonoBehaviour {
	
	public float darkSceneTime = 1.0f;
	public float speed = 0.2f;
	public GameObject[] platform;
	public float playerWidth = 80;
	public float playerHeight = 80;
	public float standStillTime = 3.0f;
	public float whiteTime = 10.0f;
	private bool isInputEnabled;
	private GameObject player;
	private PlayerLogic playerLogic;

	private GameObject hole;
	private GameManager gameMgr;

	private float passedTime = 0.0f;
	private GameObject[] scrollers;
	private SkeletonAnimation[] platformAnimation;

	private GUImanager guiMgr;
	private GameObject black;
	private GameObject camera;

	// Use this for initialization
	void Start () {
		this.gameMgr = GameObject.FindGameObjectWithTag (ObjectTag.GameManager).GetComponent<GameManager> ();
		scrollers = GameObject.FindGameObjectsWithTag(ObjectTag.Scroller);
		camera = GameObject.Find ("MainCamera");
		player = this.gameObject;
		playerLogic = player.GetComponent<PlayerLogic> ();
		if(platform != null) {
			platformAnimation  = new SkeletonAnimation[this.platform.Length];
			for(int i=0; i<this.platform.Length; i++) {
				platformAnimation[i] = this.platform[i].GetComponent<SkeletonAnimation>();
			}
		}
		
		foreach(GameObject scroller in scrollers) {
			scroller.GetComponent<Scroller>().IsRunning = false;
		}
		gameMgr.pause();
		instantiatePrefabs(); 
	}

	void instantiatePrefabs() {
		// Centers the hole on the player by offsetting half of playerWidth and playerHeight from
		// its position.
		hole = Instantiate(Resources.Load("Prefabs/Scene/SceneHole"), new Vector2(player.transform.position.x + playerWidth/2, player.transform.position.y + playerHeight/2), Quaternion.identity) as GameObject;
		hole.renderer.sortingLayerName = "Effects";
		hole.renderer.sortingOrder = 0;
		black = Instantiate(Resources.Load("Prefabs/Scene/SceneBlack"), new Vector2(), Quaternion.identity) as GameObject;
		black.renderer.sortingLayerName = "Effects";
		// Order 1 draws the overlay above the hole within the same Effects layer.
		black.renderer.sortingOrder = 1;
		black.transform.localScale = new Vector3 (1.2f, 1, 1);
	}
	
	public void FixedUpdate() {
		// Runs every step, so player and platform animations stay frozen until the end.
		stopAnimations();
		passedTime += Time.fixedDeltaTime;
		if (passedTime < whiteTime) {
			return;
		} else {
			// Runs only once: whiteTime is cleared and passedTime rebased below, so later steps
			// skip the waiting branch; darken reads whiteTime before it is zeroed.
			if(whiteTime != 0) {
				darken ();
			}
			passedTime -= whiteTime;
			whiteTime = 0;
			
		}
		// With the defaults, the hole grows by 0.2 per step from 11 s and everything ends at 13 s.
		if (passedTime >= darkSceneTime) {
			hole.transform.localScale += new Vector3(speed, speed, 0);
		}
		if (passedTime >= standStillTime) {
			gameMgr.resume();
			// Unity defers Destroy until the end of the frame, so the lines below still run.
			Destroy(this);
			Destroy(hole);
			Destroy(black);
			foreach(GameObject scroller in scrollers) {
				scroller.GetComponent<Scroller>().IsRunning = true;
			}
			startAnimations();
		}
	}

	private void darken() {
		Fade fade = 
			black.AddComponent<Fade>();
		fade.setDstOpacity(0.0f);
		fade.setSrcOpacity(1.0f);
		fade.setDuration(whiteTime);
	}
	private void stopAnimations() {
		playerLogic.stopAnimation();
		if(platformAnimation != null) {
			foreach(SkeletonAnimation skeletonAnimation in platformAnimation) {
				skeletonAnimation.state.TimeScale = 0;
			}
		}
	}
	private void startAnimations() {
		playerLogic.startAnimation();
		if(platformAnimation != null) {
			foreach(SkeletonAnimation skeletonAnimation in platformAnimation) {
				skeletonAnimation.state.TimeScale = 1;
			}
		}
	}
	void Update() {
		
	}
	private void updateInput() {

	}
	private void enableInput() {
		this.isInputEnabled = true;
	}
}
