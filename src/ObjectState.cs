/// <summary>
/// Movement and animation states of the player, mobs, coins and items.
/// </summary>
public enum ObjectState {
	IDLE,
	RUN,
	JUMP,
	FALL,
	DEAD,
	DEAD1,
	DEAD2,
}
