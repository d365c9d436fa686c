using UnityEngine;

/// <summary>
/// Stage-end cutscene of stages 1 to 3: the pictures scene{n}to{n+1}_1 to _4 of the current stage,
/// then the next stage.
/// </summary>
public class StageSceneSwitcher : AbstractStageSceneSwitcher {
	protected override int[,] getFramesPosition () {
		return new int[,] {{0, 290}, {2, 36}, {386, 244}, {386, 36}};
	}

	protected override float[,] getFramesPivot () {
		return new float[,]{{0, 0}, {0, 0}, {0, 0}, {0, 0}};
	}

	protected override Texture2D[] getFrames() {
		int stage = gameMgr.curStage;
		Texture2D[] frames = new Texture2D[4];
		for (int i = 0; i < frames.Length; i++) {
			frames[i] = (Texture2D) Resources.Load("Sprites/Scene/Stage" + stage + "/scene" + stage + "to" + (stage + 1) + "_" + (i + 1));
		}
		return frames;
	}

	public override void switchScene () {
		base.switchScene ();
		this.switchable = GUImanager.Instance;
		this.switchable.setScreenSwitcher (this);
	}
}
