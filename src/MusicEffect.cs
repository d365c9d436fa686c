/*
 * Plays background music. Start registers the static Instance, reads the music on/off setting from
 * user data and picks a clip with setClip. Update pushes Enable and volume into the AudioSource
 * each frame and writes Enable back to user data, so flipping Instance.Enable from elsewhere both
 * toggles and saves it.
 */
using UnityEngine;

public class MusicEffect : MonoBehaviour {

	public static MusicEffect Instance;

	public bool Enable = true;
	public float volume;

	public AudioClip Main;
	public AudioClip level1_stage1;
	public AudioClip level1_stage2;
	public AudioClip level1_stage3;
	public AudioClip level1_stage4;
	public AudioClip level2_stage1;
	public AudioClip level2_stage2;
	public AudioClip level2_stage3;
	public AudioClip level2_stage4;

	private GameManager gmr;
	// Use this for initialization
	void Start () {
		Instance = this;
		Enable = Singleton<DataMgr>.Instance.uData.MusicEnable;
		audio.enabled = Enable;
		volume = 1.0f;
		audio.volume = volume;
		setClip ();
	}
	
	// Update is called once per frame
	void Update () {
		audio.enabled = Enable;
		Singleton<DataMgr>.Instance.uData.MusicEnable = Enable;
		audio.volume = volume;
	}

	/// <summary>
	/// With no GameManager-tagged object, the menu clip plays. Level 1 uses the level1 clips, and
	/// any other level uses the level2 clips. A stage outside 1 to 4 leaves the previous clip,
	/// which is still played.
	/// </summary>
	void setClip(){
		if (!GameObject.FindWithTag (ObjectTag.GameManager)) {
						audio.clip = Main;
			} else {
			gmr = GameObject.FindWithTag (ObjectTag.GameManager).GetComponent<GameManager> ();
				
			if (gmr.curLevel == 1) {
					switch (gmr.curStage) {
					case 1:
							audio.clip = level1_stage1;
							break;
					case 2:
							audio.clip = level1_stage2;
							break;
					case 3:
							audio.clip = level1_stage3;
							break;
					case 4:
							audio.clip = level1_stage4;
							break;
					}
				} else {
					switch (gmr.curStage) {
					case 1:
							audio.clip = level2_stage1;
							break;
					case 2:
							audio.clip = level2_stage2;
							break;
					case 3:
							audio.clip = level2_stage3;
							break;
					case 4:
							audio.clip = level2_stage4;
							break;
					}
				}
			}

		audio.Play ();
	}
}
