using UnityEngine;

/// <summary>
/// The names under which the scripts compare GameManager.getGameState(): play in progress, or
/// play ended.
/// </summary>
public class GameState {
	public const int START = GameManager.RUNNING;
	public const int RUN = GameManager.RUNNING;
	public const int RUNNING = GameManager.RUNNING;

	public const int LOST = GameManager.END;
	public const int DEAD = GameManager.END;
	public const int END = GameManager.END;
}
