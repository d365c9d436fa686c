/*
 * Serializable list of object combos, each pairing a spawn entry with a Vector2 array.
 */
using UnityEngine;

[System.Serializable]
public class EndlessConfig
{
	public ObjectCombo[] Object;
}
