using UnityEngine;

/// <summary>
/// The owner that a scene switcher calls back: it is handed the switcher, and readies the screen
/// for the next stage once the switch has run.
/// </summary>
public interface ISceneSwitchable {
	void setScreenSwitcher(AbstractSceneSwitcher switcher);
	void prepareForNextStage();
}
