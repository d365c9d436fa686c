/// <summary>
/// Stage numbers; compared with the level, level 1 jumps once and level 2 and up jump twice.
/// </summary>
public enum Stage {
	STAGE1 = 1,
	STAGE2,
	STAGE3,
	STAGE4,
}
