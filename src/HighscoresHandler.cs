using UnityEngine;

/// <summary>
/// The menu's highscores panel: shows the best endless score and tells the menu when its close
/// button is clicked.
/// </summary>
public class HighscoresHandler : MonoBehaviour {
	public delegate void OnCloseButtonClicked();
	public event OnCloseButtonClicked CloseButtonClicks;

	public GameObject closeButton;
	public TextMesh score;

	void Awake() {
		closeButton.GetComponent<ButtonState>().Clicks += onCloseClicked;
	}

	void onCloseClicked(GameObject button) {
		if (CloseButtonClicks != null) {
			CloseButtonClicks();
		}
	}

	public void show() {
		score.text = Singleton<DataMgr>.Instance.uData.endlessScore.ToString();
		score.renderer.enabled = true;
	}

	public void hide() {
		score.renderer.enabled = false;
	}
}
