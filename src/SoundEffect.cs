/*
 * Plays one-shot sound effects. Start loads the clips from Resources/Sound and reads the sound
 * on/off setting. Each public method plays one clip through PlayOneShot on the required
 * AudioSource. Update re-reads SoundEnable from user data every frame, so the main menu's sound
 * button takes effect without calling into this class.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundEffect : MonoBehaviour
{	
	public static SoundEffect Instance;

	AudioClip collision;
	AudioClip jump;
	AudioClip popup_endgame;
	AudioClip coin;
	AudioClip cameraSound;
	AudioClip pickItem;
	AudioClip button;
	AudioClip rebirth;
	AudioClip spider;
	AudioClip shield;
	AudioClip speedup;
	AudioClip currentCoin;
	AudioClip upgrade;

	[HideInInspector]
	public bool Enable = true;
	/// <summary>
	/// Time since the last coin sound. It only accumulates while coinSoundPlayable is false.
	/// </summary>
	private float passedTime;
	private bool coinSoundPlayable;
	public float volume;

	// Use this for initialization
	void Start () {
		Instance = this;
		collision = Resources.Load<AudioClip>("Sound/collide");
		jump = Resources.Load<AudioClip>("Sound/jump");
		popup_endgame = Resources.Load<AudioClip>("Sound/GameOver");
		coin = Resources.Load<AudioClip>("Sound/Coin");
		cameraSound = Resources.Load<AudioClip>("Sound/Camera");
		pickItem = Resources.Load<AudioClip>("Sound/Item");
		button = Resources.Load<AudioClip>("Sound/Button");
		rebirth = Resources.Load<AudioClip>("Sound/rebirth");
		spider = Resources.Load<AudioClip>("Sound/spider");
		shield = Resources.Load<AudioClip>("Sound/shield");
		speedup = Resources.Load<AudioClip>("Sound/speedup");
		upgrade = Resources.Load<AudioClip>("Sound/upgrade");

		volume = 1.0f;
		Enable = Singleton<DataMgr>.Instance.uData.SoundEnable;
		audio.enabled = Enable;
		audio.volume = volume;
		passedTime = 0.0f;
		coinSoundPlayable = true;
	}

	void Update() {
		Enable = Singleton<DataMgr>.Instance.uData.SoundEnable;
		audio.enabled = Enable;
		audio.volume = volume;

		if (!coinSoundPlayable) {
						passedTime += Time.deltaTime;
				}
	}

	public void CollisionSound()
	{
		MakeSound(collision);
	}

	public void CameraSound()
	{
		MakeSound(cameraSound);
	}

	public void ButtonSound()
	{
		MakeSound(button);
	}

	public void PickItemSound()
	{
		MakeSound(pickItem);
	}

	public void RebirthSound()
	{
		MakeSound(rebirth);
	}

	public void JumpSound()
	{
		MakeSound(jump);
	}

	public void PopupSound()
	{
		MakeSound(popup_endgame);
	}

	public void CoinSound()
	{
		// Throttles coin sounds to at most one per half clip length. For example, with a 0.4 s
		// clip a call 0.1 s after the last coin sound is dropped, and a call at 0.2 s or later
		// plays and restarts the timer.
		if (passedTime >= coin.length / 2.0f) {
						coinSoundPlayable = true;
				}

		if (coinSoundPlayable) {
				MakeSound (coin);
				passedTime = 0.0f;
				coinSoundPlayable = false;
				}
	}

	public void ShieldBreak()
	{
		MakeSound(shield);
	}

	public void SpeedUp()
	{
		MakeSound(speedup);
	}

	public void SpiderFell()
	{
		MakeSound(spider);
	}

	public void Upgrade()
	{
		MakeSound(upgrade);
	}

	private void MakeSound(AudioClip originalClip)
	{
		audio.PlayOneShot(originalClip);
	}
}
