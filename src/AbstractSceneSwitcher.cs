/*
 * Base for scene switchers: stores the ISceneSwitchable target; subclasses implement switchScene
 * and beginFrame.
 */
using UnityEngine;

public abstract class AbstractSceneSwitcher : MonoBehaviour {
	protected ISceneSwitchable switchable;

	public void setSceneSwitchable(ISceneSwitchable switchable) {
		this.switchable = switchable;
	}

	public abstract void switchScene();
	public abstract void beginFrame();
}
