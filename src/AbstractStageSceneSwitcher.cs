/*
 * Plays the end-of-stage sequence. switchScene detaches the camera, fades in a dark overlay and
 * mutes music. FixedUpdate keeps the player moving until it passes distanceToDisappear beyond its
 * start, then once asks the switchable to prepare the next stage and starts the score detail.
 * beginFrame slides in borders, shows a skip button and enables input; pictures then advance on a
 * timer, on tap or on Space, and a tap after the last one fades to white before the next stage
 * loads. Update and FixedUpdate do nothing until switchScene has run.
 */
using UnityEngine;
using System.Collections;

public abstract class AbstractStageSceneSwitcher : AbstractSceneSwitcher {

	/// <summary>
	/// Seconds between automatic picture advances; also the dark fade's duration.
	/// </summary>
	private static readonly float TIME_TO_SHOW_NEXT_PIC = 2f;
	/// <summary>
	/// Name given to the skip button; mouse raycast hits are matched against it.
	/// </summary>
	protected const string SKIP = "skip";
	
	public float distanceToDisappear = 700;
	
	protected GameObject player;
	protected PlayerLogic playerLogic;
	
	protected GameObject camera;
	protected CameraLogic cameraLogic;
	
	protected float lastXPosition;
	
	protected GameManager gameMgr;
	
	protected bool isInputEnabled;
	
	protected GameObject black;
	protected GameObject white;
	
	private Texture2D[] pics;
	protected int currentDisplayedPic;
	/// <summary>
	/// Row i holds picture i's x and y, parallel to pics; pivots is laid out the same way.
	/// </summary>
	private int[,] pos;
	
	private float[,] pivots;
	
	/// <summary>
	/// Stays false until some touch ends, so a touch already held when input starts cannot advance
	/// pictures. It is never reset afterward.
	/// </summary>
	private bool isTouchEnded;
	private bool isStagePrepared;
	
	private GUImanager guiMgr;

	private GameObject topBorder;
	private GameObject botBorder;

	private float passedTimeForNextPic;
	
	protected abstract int[,] getFramesPosition();
	protected abstract float[,] getFramesPivot();
	protected abstract Texture2D[] getFrames();
	
	public override void switchScene() {
		gameMgr = GameObject.FindGameObjectWithTag(ObjectTag.GameManager).GetComponent<GameManager>();
		
		player = GameObject.FindGameObjectWithTag(ObjectTag.Player);
		playerLogic = (PlayerLogic) player.GetComponent("PlayerLogic");
		lastXPosition = player.transform.position.x;
		
		camera = GameObject.Find("MainCamera");
		cameraLogic = camera.GetComponent<CameraLogic>();

		// ! we have to put these two lines before getFrames()
		pos = getFramesPosition();
		pivots = getFramesPivot();
		
		pics = getFrames();

		// A null target stops the camera following, so the player runs off screen.
		cameraLogic.setTarget(null);
		
		// Centered on the camera's x and fading from 0 to 0.8 opacity.
		black = Instantiate(Resources.Load("Prefabs/Scene/SceneBlack"), new Vector3(camera.transform.position.x, 0, 0), Quaternion.identity) as GameObject;
		Fade fadeBlack = black.AddComponent<Fade>();
		fadeBlack.setSrcOpacity(0f);
		fadeBlack.setDstOpacity(0.8f);
		fadeBlack.setDuration(TIME_TO_SHOW_NEXT_PIC);
		black.GetComponent<SpriteRenderer>().sortingLayerName = "Effects";
		
		guiMgr = GameObject.FindGameObjectWithTag(ObjectTag.GuiContainer).GetComponent<GUImanager>();

		GameObject.Find("Music").GetComponent<MusicEffect>().volume = 0;
	}
	
	public void FixedUpdate() {
		if (player == null)
			return;
		
		// For example, starting at x 5000 with distanceToDisappear 700, the player moves until x
		// reaches 5700.
		if (player.transform.position.x < lastXPosition + distanceToDisappear) {
			playerLogic.updateMove();
			
		} else if (!isStagePrepared) {
			
			switchable.prepareForNextStage();
			
			StartCoroutine(GUImanager.Instance.DetailScore ());
			
			// The flag makes the preparation and DetailScore run only once.
			isStagePrepared = true;
		}
	}
	
	private void disappear() {
		Destroy(playerLogic.gameObject);
	}
	
	public override void beginFrame() {
		closeBorders();
		showTipButton();
		enableInput();
	}
	
	private void closeBorders() {
		ArrayList upPosList = new ArrayList ();
		// Each border starts off screen at y ±405, moves to ±163, then to ±362, with 0.3 s per
		// move and one 0.3 s delay.
		upPosList.Add(new Vector2 (camera.transform.position.x, 163));
		upPosList.Add(new Vector2 (camera.transform.position.x, 362));
		
		ArrayList upTimeList = new ArrayList();
		upTimeList.Add(0.3f);
		upTimeList.Add(0.3f);
		
		ArrayList upDelayList = new ArrayList();
		upDelayList.Add(0.3f);
		
		topBorder = Instantiate(Resources.Load("Prefabs/Scene/SceneBorder"), new Vector2(camera.transform.position.x, 405), Quaternion.identity) as GameObject;
		topBorder.renderer.sortingLayerName = "TopEffects";
		
		BorderMoving upMoving = topBorder.AddComponent<BorderMoving>();
		upMoving.setMoving(upPosList, upTimeList, upDelayList);
		// Only the top border's End is handled; both borders use the same timings.
		upMoving.End += onBorderClosed;
		
		
		ArrayList downPosList = new ArrayList();
		downPosList.Add(new Vector2 (camera.transform.position.x, -163));
		downPosList.Add(new Vector2 (camera.transform.position.x, -362));
		
		ArrayList downTimeList = new ArrayList();
		downTimeList.Add(0.3f);
		downTimeList.Add(0.3f);
		
		ArrayList downDelayList = new ArrayList();
		downDelayList.Add(0.3f);
		
		botBorder = Instantiate(Resources.Load("Prefabs/Scene/SceneBorder"), new Vector2(camera.transform.position.x, -405), Quaternion.identity) as GameObject;
		botBorder.renderer.sortingLayerName = "TopEffects";
		// Flips the shared border sprite vertically for the bottom edge.
		botBorder.transform.localScale = new Vector2(1, -1);
		
		BorderMoving downMoving = botBorder.AddComponent<BorderMoving>();
		downMoving.setMoving(downPosList, downTimeList, downDelayList);

		SoundEffect.Instance.CameraSound ();
	}
	
	void onBorderClosed(int index) {
		// Index 0 hides the score detail and shows the first picture.
		if (index == 0){
			guiMgr.disableDetailScore();
			nextPic();
		}
	}
	
	private void showTipButton() {
		GameObject skip = createSpriteGameObject(
			(Texture2D) Resources.Load("Sprites/Scene/skip"),
			new Vector2(304, -240),
			new Vector2(0f, 0f));
		
		skip.AddComponent<CycleFading>();
		
		BoxCollider bc = skip.AddComponent<BoxCollider>();
		// The pivot is bottom-left, so the 96×45 collider is centered at half its size.
		bc.center = new Vector3(96 / 2f, 45 / 2f, 0);
		bc.size = new Vector3(96, 45, 2);
		skip.renderer.sortingLayerName = "TopEffects";
		skip.renderer.sortingOrder = 3;
		skip.name = SKIP;
		
		// update position
		skip.transform.position = new Vector3(skip.transform.position.x + camera.transform.position.x, skip.transform.position.y, 0f);
	}
	
	/// <summary>
	/// Returns false once every picture is shown, which callers take as the cue to whiten. Each
	/// picture sits at its pos minus (400, 240), shifted by the camera's x.
	/// </summary>
	private bool nextPic() {
		if (currentDisplayedPic < pics.Length) {
			GameObject pic = fadeInTexture(pics[currentDisplayedPic], new Vector2(pos[currentDisplayedPic, 0], pos[currentDisplayedPic, 1]),
				new Vector2(pivots[currentDisplayedPic, 0], pivots[currentDisplayedPic, 1]), 1f, new Vector2(400, 240));
			pic.renderer.sortingLayerName = "Effects";
			pic.renderer.sortingOrder = 2;
			
			// update position
			pic.transform.position = new Vector3(pic.transform.position.x + camera.transform.position.x, pic.transform.position.y, 0f);
			
			currentDisplayedPic++;
			return true;
		}
		
		return false;
	}
	
	private void whiten() {
		// Input stops so no further taps act during the white fade.
		isInputEnabled = false;
		
		white = Instantiate(Resources.Load("Prefabs/Scene/SceneWhite"), new Vector2(), Quaternion.identity) as GameObject;
		white.renderer.sortingLayerName = "TopEffects";
		white.renderer.sortingOrder = 4;
		
		Fade fadeWhite = white.AddComponent<Fade>();
		fadeWhite.setDuration(0.5f);
		fadeWhite.setDstOpacity(1f);
		fadeWhite.setSrcOpacity(0f);
		
		white.transform.position = new Vector3(white.transform.position.x + camera.transform.position.x, white.transform.position.y, 0);
	}
	
	void Update() {
		if (gameMgr == null)
			return;
		
		if (isInputEnabled)
			updateInput();

		// The timer never whitens; after the last picture, only input moves on.
		if (isInputEnabled) {
			passedTimeForNextPic += Time.deltaTime;
			
			if (currentDisplayedPic < pics.Length && passedTimeForNextPic >= TIME_TO_SHOW_NEXT_PIC) {
				passedTimeForNextPic = 0;
				nextPic();
			}
		}
		
		if (white == null)
			return;
		
		// Once the white fade completes, the overlay is removed and the next stage loads.
		if (white.GetComponent<Fade>().isCompleted()) {
			Destroy(white);
			goToNextStage();
		}
	}
	
	private void updateInput() {
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Ended) {
				isTouchEnded = true;
			}
			
			if (touch.phase == TouchPhase.Began && isTouchEnded) {
				if (!nextPic()) {
					whiten();
				}
			}
		}
		
		// on PC
		if (Input.GetKeyDown(KeyCode.Space)) {
			if (!nextPic()) {
				whiten();
			}
		}
		
		// A mouse release that hits the skip collider loads the next stage at once, without the
		// white fade.
		if (Input.GetMouseButtonUp(0)) {
			Transform getHitTransform = null;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
				getHitTransform = hit.transform;
			}
			
			if (getHitTransform != null) {
				string name = getHitTransform.name;
				switch (name) {
				case AbstractStageSceneSwitcher.SKIP:
					goToNextStage();
					break;
				}
			}
		}
	}
	
	protected virtual void goToNextStage() {
		// Resets the per-stage coin count, then loads the stage after gameMgr.curStage.
		Achievements.resetCoinPerStage(); // for achievements

		Load.Instance.Stage(gameMgr.curStage + 1);
	}
	
	private void enableInput() {
		isInputEnabled = true;
	}

	protected GameObject fadeInTexture(string texturePath, Vector2 pos, Vector2 pivot, float topOpacity, Vector2 translation) {		
		Texture2D texture = (Texture2D) Resources.Load(texturePath);
		return fadeInTexture(texture, pos, pivot, topOpacity, translation);
	}
	
	protected GameObject fadeInTexture(Texture2D texture, Vector2 pos, Vector2 pivot, float topOpacity, Vector2 translation) {		
		GameObject go = new GameObject();
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		// One pixel per unit, so texture pixels map to world units.
		sr.sprite =  Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), pivot, 1f);
		
		Fade fade = go.AddComponent<Fade>();
		fade.setDstOpacity(topOpacity);
		fade.setSrcOpacity(0f);
		
		// The fade runs from 0 to topOpacity, and the translation is subtracted from pos.
		go.transform.position = new Vector3(pos.x - translation.x, pos.y - translation.y, 0);
		
		return go;
	}
	
	protected GameObject createSpriteGameObject(Texture2D texture, Vector2 pos, Vector2 pivot) {
		GameObject go = new GameObject();
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), pivot, 1f);
		go.transform.position = new Vector3(pos.x, pos.y, 0);
		
		return go;
	}
}
