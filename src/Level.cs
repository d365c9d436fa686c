/*
 * Singleton holding the current level number, which starts at 1.
 */
using UnityEngine;

public class Level : Singleton<Level> {
	public int currentLevel = 1;
}
