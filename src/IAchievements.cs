/// <summary>
/// An achievement that checks its unlock condition once per frame.
/// </summary>
public interface IAchievements {
	void update();
}
