/*
 * Each frame, copies whether music and sound are enabled onto the toggle components of the objects
 * named music and sound, found once at start.
 */
using UnityEngine;

public class Settings : MonoBehaviour {

	const string MUSIC = "music";
	const string SOUND = "sound";

	GameObject music, sound;
	Toogle musicToggle, soundToggle;
	// Use this for initialization
	void Start () {
		music = GameObject.Find(MUSIC);
		sound = GameObject.Find(SOUND);
		musicToggle = music.GetComponent<Toogle>();
		soundToggle = sound.GetComponent<Toogle>();
	}
	
	// Update is called once per frame
	void Update () {
		if (MusicEffect.Instance.Enable){
			musicToggle.on ();
		}else{
			musicToggle.off ();
		}
		
		if (SoundEffect.Instance.Enable){
			soundToggle.on ();
		}else{
			soundToggle.off ();
		}
	}
}
