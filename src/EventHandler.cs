using UnityEngine;

/// <summary>
/// On the achievements panel's root: tells the scene that shows the panel when its close button is
/// clicked, and refreshes the panel before it is shown.
/// </summary>
public class EventHandler : MonoBehaviour {
	public delegate void OnCloseButtonClicked();
	public event OnCloseButtonClicked CloseButtonClicks;

	public GameObject closeButton;

	void Awake() {
		closeButton.GetComponent<ButtonState>().Clicks += onCloseClicked;
	}

	void onCloseClicked(GameObject button) {
		if (CloseButtonClicks != null) {
			CloseButtonClicks();
		}
	}

	/// <summary>
	/// Drops every handler, also those of a scene left earlier.
	/// </summary>
	public void unregisterDelegate() {
		CloseButtonClicks = null;
	}

	public void updateProgressFont() {
		foreach (ProgressFont font in GetComponentsInChildren<ProgressFont>()) {
			font.recreate();
		}
	}

	/// <summary>
	/// Puts the panel on the GUI sorting layer, above a stage.
	/// </summary>
	public void changeSortingLayer() {
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>()) {
			renderer.sortingLayerName = SortingLayers.GUI;
		}
	}
}
