/*
 * String names for object tags, kept as shared constants so every tag check uses one spelling. A
 * tag comparison in Unity matches the exact text, so each value must equal a tag defined in the
 * project.
 */
using UnityEngine;

public class ObjectTag
{
	public static readonly string Player = "Player";
	public static readonly string GroundObstacle = "GroundObstacle";
	public static readonly string FlyObstacle = "FlyObstacle";
	public static readonly string GameManager = "GameManager";
	public static readonly string Scroller = "Scroller";
	public static readonly string Platform = "Platform";
	public static readonly string RepeatObstacle = "RepeatObstacle";
	public static readonly string GameLogic = "GameLogic";
	public static readonly string FlyPlatform = "FlyPlatform";
	public static readonly string Cloud = "Cloud";
	public static readonly string CoinEffect = "CoinEffect";
	public static readonly string PlayerCoinCollider = "PlayerCoinCollider";
	/// <summary>
	/// Untagged is Unity's built-in tag for objects with no tag assigned.
	/// </summary>
	public static readonly string Untagged = "Untagged";
	public static readonly string Gui = "Gui";
	/// <summary>
	/// The value is "Deadline" with a lower-case l, unlike the field name, and tag matching is
	/// case-sensitive.
	/// </summary>
	public static readonly string DeadLine = "Deadline";
	public static readonly string Magnet = "Magnet";
	public static readonly string GuiContainer = "GuiContainer";
	public static readonly string Dialog = "Dialog";
	public static readonly string CoinShape = "CoinShape";
	public static readonly string Achievements = "Achievements";
	/// <summary>
	/// The field name differs from its value, which is the tag "Diamond".
	/// </summary>
	public static readonly string DiamondPack = "Diamond";
	public static readonly string Portal = "Portal";
}
