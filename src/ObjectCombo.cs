/*
 * Serializable pair of one spawn entry and a Vector2 array named IdGold.
 */
using UnityEngine;

[System.Serializable]
public class ObjectCombo
{
	public SpwanConfig spwanData;
	public Vector2[] IdGold;
}
