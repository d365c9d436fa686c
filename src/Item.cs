/*
 * Runs the shared intro for a power-up: it freezes the player, its platform and the scrollers,
 * raises them onto the GUI layer above a dimming overlay, pauses the game and shows a text prefab
 * and a bar. Each fixed step it waits for the text's Move component to report startEffect, then
 * unfreezes everything, removes the text and bar, fades the overlay and resumes the game.
 * Subclasses hook in through OnStart, Position and Action.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	protected SkeletonAnimation skeletonAnimation;
	protected PlayerLogic playerLogic;
	protected GameManager gmr;
	/// <summary>
	/// Stays false during the intro; subclasses such as DoubleCoin skip their timing until it turns
	/// true.
	/// </summary>
	protected bool StartEff = false; 
	protected MeshRenderer render;
	private GameObject[] scrollers;
	private SkeletonAnimation platformAnimation;
	private string layerdefault;
	private GameObject text;
	private GameObject bar;
	protected GameObject black;
	private Fade fade;
	protected Transform platform;
	protected float WaitPortal;
	private float time;
	private bool isSortingLayer;
	
	// Use this for initialization
	private void Start () {
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		render = GetComponent<MeshRenderer>();
		
		scrollers = GameObject.FindGameObjectsWithTag(ObjectTag.Scroller);
		gmr = GameObject.FindWithTag(ObjectTag.GameManager).GetComponent<GameManager>();
		playerLogic = GameObject.FindWithTag(ObjectTag.Player).GetComponent<PlayerLogic>();
		playerLogic.GetComponent<SkeletonAnimation>().state.TimeScale = 0; 
		playerLogic.transform.renderer.sortingLayerName = "GUI";
		platform = playerLogic.Platform;
		// Scale 0 freezes the platform's animation while the item, player and platform move above
		// the overlay.
		PlatformAnimation(0, "GUI");
		
		foreach (GameObject item in scrollers) {
			item.GetComponent<Scroller>().IsRunning = false;
		}
		
		if(skeletonAnimation != null) {
			skeletonAnimation.state.TimeScale = 0; 
		}
		layerdefault = playerLogic.renderer.sortingLayerName;
		Position();
		FadeIn();
		
		gmr.pause();
		OnStart();
		// The text prefab is chosen by this object's name, for example "DoubleCoin" loads
		// Prefabs/Item/TextDoubleCoin.
		text = Instantiate(Resources.Load("Prefabs/Item/Text" + transform.name), Pos(-2), Quaternion.identity) as GameObject;
		bar = Instantiate(Resources.Load("Prefabs/Item/Bar"), Pos(-0.05f), Quaternion.identity) as GameObject;
	}
	
	protected virtual void OnStart() {
		render.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		platform = playerLogic.Platform;
	}
	
	void FixedUpdate () {
		// Destroy takes effect at the end of the frame, so the rest of this step still runs.
		if (gmr.getGameState() == GameManager.END) {
			Destroy(this.gameObject);
		}
		time += Time.fixedDeltaTime;
	
		// Once text is destroyed the Unity null check turns false, and StartEff becomes true, so
		// this block runs at most once.
		if (!StartEff && text && text.GetComponent<Move>().startEffect) { 
			playerLogic.GetComponent<SkeletonAnimation>().state.TimeScale = 1; 
			foreach (GameObject item in scrollers) {
				item.GetComponent<Scroller>().IsRunning = true;
			}
			if(skeletonAnimation != null) {
				skeletonAnimation.state.TimeScale = 1;
				render.enabled = true;
			}
			Destroy(text);
			Destroy(bar);
			// SpeedUp keeps the player and platform on the GUI layer; other items return them to
			// Default and fade the overlay out over 0.1 seconds.
			if (transform.name != "SpeedUp") {
				FadeOut(0.1f);
				if (!isSortingLayer) {
					isSortingLayer = true;
					PlatformAnimation(1, "Default");
				}
			}
			else if (!isSortingLayer){
				isSortingLayer = true;
				PlatformAnimation(1, "GUI");
			}
			gmr.resume();
			StartEff = true;
		}
		
		Action();
	}
	
	protected virtual void Action() {
		if(gmr.getGameState() != GameManager.RUNNING) {
			return;
		}
		
		// Position runs during the intro too, while the layer sync waits until the effect has
		// started.
		Position();
		
		if(!StartEff) {
			return;
		}
		setLayer();
	}
	
	protected virtual void Position() {
	}
	
	private Vector3 Pos(float z) {
		return new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, z);
	}
	
	public void FadeIn() {
		// The overlay sits at the camera's x and fades from transparent to 0.7 opacity over half a
		// second.
		black = Instantiate(Resources.Load("Prefabs/Scene/SceneBlack"), new Vector3(Camera.main.transform.position.x, 0, 0), Quaternion.identity) as GameObject;
		fade = black.AddComponent<Fade>();
		black.renderer.sortingLayerName = "GUI";
		fade.setDstOpacity(0.7f);
		fade.setSrcOpacity(0.0f);
		fade.setDuration(0.5f);
	}
	
	public void FadeOut(float duration) {
		fade.resetTime();
		black.renderer.sortingLayerName = layerdefault;
		fade.setDstOpacity(0.0f);
		fade.setSrcOpacity(0.7f);
		fade.setDuration(duration);
		if (fade.isCompleted()) Destroy(black);
	}
	
	private void PlatformAnimation(int scale, string layer) {
		transform.renderer.sortingLayerName = layer;
		playerLogic.renderer.sortingLayerName = layer;
		// With no platform only the item and player change layer; a fly platform's first child is
		// frozen and moved too.
		if (platform != null) {
			platformAnimation = platform.gameObject.GetComponent<SkeletonAnimation>();
			platform.renderer.sortingLayerName = layer;
			platformAnimation.state.TimeScale = scale;
			if (platform.tag == ObjectTag.FlyPlatform) {
				platform.GetChild(0).GetComponent<SkeletonAnimation>().state.TimeScale = scale;
				platform.GetChild(0).transform.renderer.sortingLayerName = layer;
			}
		}
	}
	
	private void setLayer() {
		// Copies the player's sorting layer and order so the item draws with the player, writing
		// only when they differ.
		if (render.sortingLayerName != playerLogic.renderer.sortingLayerName
			|| render.sortingOrder != playerLogic.renderer.sortingOrder)
		{
			render.sortingLayerName = playerLogic.renderer.sortingLayerName;
			render.sortingOrder = playerLogic.renderer.sortingOrder;
		}
	}
}
